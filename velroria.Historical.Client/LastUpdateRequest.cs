using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

namespace velroria.Historical.Client
{
    /// <summary>
    /// LastUpdateRequest message request responsible for retrieving last update records from the server.
    /// </summary>
    public class LastUpdateRequest : velroria.Historical.Client.Request
    {
        /// <summary>
        /// The text after the last newline of the chunks so far: the start of a line that a later chunk ends.
        /// </summary>
        private string _partialLine = string.Empty;

        /// <summary>
        /// Get comma separated response from server
        /// </summary>
        /// <param name="url">Url for the webservice</param>
        protected List<IRecord> GetCsvResponse(string url)
        {
            // Get records as comma separated strings
            string csv_str = GetWebResponse(url, true);

            // Prepare records collection
            List<IRecord> records = new List<IRecord>();

            // Parse comma separated string
            LastUpdate record;

            // The setting is read once into a local so that every record from this response gets
            // the same shift.
            bool adjustTimestamps = AdjustTimestamps, isBegin = true;

            // Lines are split on '\n' only, so a '\r' left at the end of a line is removed later
            // by Trim in Parse.
            foreach (string s in csv_str.Split(new char[] { '\n' }))
            {
                try
                {
                    // Create an LastUpdate record from comma seperated string sent by server
                    if (!string.IsNullOrEmpty(s) && s.Trim().Length > 0)
                    {
                        // Check for error messages
                        if ( isBegin && s.Substring(0, Math.Min(10, s.Length)).ToLower().Contains("error"))
                        {
                            // Trace error message if enabled
                            if ( Connection.TraceErrors )
                            {
                                // Trace error message
                                Trace.TraceError("Error returned by server: {0}", s);
                            }

                            // Break loop
                            break;
                        }

                        // From here on, lines are treated as records, even ones that contain
                        // "error".
                        isBegin = false;

                        record = new LastUpdate(s);
                        
                        // Adjust timestamp if needed
                        if (adjustTimestamps)
                        {
                            // Moves the time back one hour; for example 10:30 becomes 09:30.
                            record.Timestamp = record.Timestamp.Subtract(new TimeSpan(1, 0, 0));
                        }

                        // Add record to the collection
                        records.Add(record);
                    }
                }
                catch (Exception e)
                {                    
                    // Trace error if enabled
                    if (Connection.TraceErrors)
                    {
                        // Check if the line is null (due to trailing newline at the end of last line this shouldn't happen in csv response)
                        Trace.TraceError("Error creating historical data record: {0}\n- Line: {1}", e.Message, string.IsNullOrEmpty(s) ? "NULL" : s);
                    }
                }
            }

            // A bad line is traced and skipped, so the list may be shorter than the number of
            // lines, or empty, but it is never null.
            return records;
        }

        /// <summary>
        /// Retrieves an xml response from the server.
        /// </summary>
        /// <param name="url">Url for the webservice</param>
        protected List<IRecord> GetXmlResponse(string url)
        {
            // Get xml document sent back by server
            XmlDocument xml = new XmlDocument();
            // External entities and DTDs are not resolved while the server response is loaded.
            xml.XmlResolver = null;
            xml.LoadXml(GetWebResponse(url, true));
            
            
            // Get child nodes
            XmlNode xmlData = xml.SelectSingleNode("//data");
            // Stays null when there is no data element, so callers have to tell a null result
            // apart from an empty list.
            List<IRecord> records = null;

            if (xmlData != null)
            {
                // Create records list of the size of the child nodes
                records = new List<IRecord>();

                bool adjustTimestamps = AdjustTimestamps;
                string name;
                LastUpdate record;

                // Iterate over child nodes
                foreach (XmlNode node in xmlData.ChildNodes)
                {
                    // Get node name
                    name = node.Name.ToLower();

                    // Child nodes with other names, including text and comment nodes, are skipped
                    // without any trace.
                    if (name == "lastupdate")
                    {
                        try
                        {
                            // Create record using xml
                            record = new LastUpdate((XmlElement)node);

                            // Adjust timestamp if needed
                            if (adjustTimestamps)
                            {
                                record.Timestamp = record.Timestamp.Subtract(new TimeSpan(1, 0, 0));
                            }

                            // Add record
                            records.Add(record);
                        }
                        catch (Exception e)
                        {
                            // Trace error if enabled
                            if (Connection.TraceErrors)
                            {
                                Trace.TraceError("Error creating historical data record: {0}\n- Xml: {1}", e.Message, node.OuterXml);
                            }
                        }
                    }
                }
            }


            return records;
        }

        /// <summary>
        /// Get a string representation of this request for writing it to trace/log data.
        /// </summary>
        protected override string GetQueryString()
        {
            string sQueryString = string.Empty;

            try
            {
                // ValidateParameters is given null so that it falls back to the default server
                // URL. Any failure gives an empty string, so building the trace text never throws.
                sQueryString = ValidateParameters(null);
            }
            catch
            {
                sQueryString = string.Empty;
            }

            return sQueryString;
        }

        /// <summary>
        /// Validate parameters for any inconsistancies.
        /// </summary>
        /// <param name="server">The url of the server to be validated.</param>
        protected override string ValidateParameters(string server)
        {
            // Set URL
            if (string.IsNullOrEmpty(server))
            {
                // Default endpoint used when no server is given.
                server = "https://ds01.marketdata.example/historical/querylastupdate.ashx";
            }

            // Resest fields from unrelated requests
            _start = DateTime.MinValue;
            // These fields are shared with other request types; they are reset so that values from
            // an unrelated query do not get into the last update URL.
            _end = DateTime.MaxValue;
            _sortOrder = SortOrder.None;

            return base.ValidateParameters(server);
        }

        /// <summary>
        /// Returns the response for this request on demand
        /// </summary>
        public override List<velroria.Historical.Client.IRecord> GetResponse()
        {
            // Prepare the records list
            List<IRecord> records = null;

            try
            {
                // Create last update query string
                string queryString = ValidateParameters("https://ds01.marketdata.example/historical/querylastupdate.ashx");

                // Execute last update query
                if (Connection.TraceInfo)
                {
                    // Trace request if enabled
                    Trace.TraceInformation("Executing historical data query...\n- Query: {0}", queryString);
                }

                #region Set Culture Info

                // Save current culture info
                System.Globalization.CultureInfo defaultCultureInfo;

                try
                {
                    defaultCultureInfo = Thread.CurrentThread.CurrentCulture;
                    // The en-US culture is set so that timestamps and numbers parse the same way
                    // on any machine.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting culture info to 'en-US' in current thread", e);
                }

                #endregion

                try
                {
                    #region Redirect to Appropriate Methods

                    // Redirect to the appropriate function
                    switch (_downloadFormat)
                    {
                        case DownloadFormat.Csv:
                            {
                                records = GetCsvResponse(queryString);
                                break;
                            }
                        case DownloadFormat.Xml:
                            {
                                records = GetXmlResponse(queryString);
                                break;
                            }

                        default:
                            {
                                // A format other than Csv or Xml gives null rather than an exception.
                                records = null;
                                break;
                            }
                    }

                    #endregion
                }
                finally
                {
                    #region Restore Default Culture

                    // Put back default culture culture info
                    try
                    {
                        // In a finally block, so the culture is restored even when the download or
                        // parsing throws.
                        Thread.CurrentThread.CurrentCulture = defaultCultureInfo;
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Error restoring culture info to '" + defaultCultureInfo.Name + "' in current thread", e);
                    }

                    #endregion
                }
            }
            catch (Exception e)
            {
                // Every failure, including a culture error, is wrapped once more, so callers
                // should look at InnerException for the cause.
                throw new Exception("Error retrieving response from the server", e);
            }

            // Return list of records
            return records;
        }

        /// <summary>
        /// Process an incremental chunk of response data caught by an async web request.
        /// </summary>
        /// <param name="buf">Buffer holding the current chunk of response data, or null when the response is complete</param>
        /// <param name="size">Number of bytes in the buffer</param>
        protected override void ProcessAsyncResponse(byte[] buf, int size)
        {
            // Process buffer
            if (buf != null)
            {
                // A canceled request sends no more records
                if (Status == RequestStatus.Canceled) return;

                // isBegin is reset for every chunk, so the first line of each chunk, not only the
                // first line of the response, is checked for an error message.
                bool adjustTimestamps = AdjustTimestamps, isBegin = true;

                // Create string from buffer, after the line that the last chunk began
                string text = _partialLine + System.Text.Encoding.ASCII.GetString(buf, 0, size);

                // A line is parsed once its newline has come; the text after the last one waits for the next chunk
                int end = text.LastIndexOf('\n') + 1;
                _partialLine = text.Substring(end);
                text = text.Substring(0, end);

                // Create a new lastupdate record from each comma separated string and send the record back to the client
                LastUpdate lastupdate;
                List<IRecord> records;
                NewRecordEventArgs e;

                foreach (string line in text.Split(new char[] { '\n' }))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(line) && line.Trim().Length > 0)
                        {
                            // Check for error messages
                            if (isBegin && line.Substring(0, Math.Min(10, line.Length)).ToLower().Contains("error"))
                            {
                                // Trace error message if enabled
                                if (Connection.TraceErrors)
                                {
                                    // Trace error message
                                    Trace.TraceError("Error returned by server: {0}", line);
                                }

                                // Break loop
                                return;
                            }

                            isBegin = false;

                            lastupdate = new LastUpdate(line);

                            // Adjust timestamp if needed
                            if (adjustTimestamps)
                            {
                                lastupdate.Timestamp = lastupdate.Timestamp.Subtract(new TimeSpan(1, 0, 0));
                            }

                            // Each record is sent in its own list, so handlers get one record per
                            // event.
                            records = new List<IRecord>();
                            records.Add(lastupdate);

                            // Send record back to the client
                            e = new NewRecordEventArgs(records);

                            OnNewRecord(e);

                            // Check if a cancel has been requested
                            if (e.Cancel)
                            {
                                // Cancel sets the status and sends no more records.
                                SetStatus(Historical.Client.RequestStatus.Canceled);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Trace error if enabled
                        if (Connection.TraceErrors)
                        {
                            // Check if the line is null (due to trailing newline at the end of last line this shouldn't happen in csv response)
                            Trace.TraceError("Error creating historical data record: {0}\n- Line: {1}", ex.Message, string.IsNullOrEmpty(line) ? "NULL" : line);
                        }
                    }
                }
            }
            else
            {
                // A last line with no newline after it is parsed at the end of the response
                if (_partialLine.Length > 0)
                {
                    byte[] rest = System.Text.Encoding.ASCII.GetBytes(_partialLine + "\n");
                    _partialLine = string.Empty;
                    ProcessAsyncResponse(rest, rest.Length);
                }

                // A null buffer marks the end of the response.
                ProcessNewRecord(null);

                // Notify request is successful only if it is not canceled
                if (Status != RequestStatus.Canceled)
                {
                    // A canceled request keeps its Canceled status instead of being reported as
                    // successful.
                    SetStatus(RequestStatus.Successful);
                }
            }
        }
    }
}
