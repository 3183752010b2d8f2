using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;

namespace velroria.Historical.Client
{
    /// <summary>
    /// Base of every historical data request: holds the query parameters and reads the server's answer.
    /// </summary>
    public abstract class Request
    {
        protected string _username = "";
        protected string _password = "";
        protected string _symbol = "";
        protected ushort _timeout = 30;
        protected DateTime _start = DateTime.MinValue;
        protected DateTime _end = DateTime.MaxValue;
        protected DownloadFormat _downloadFormat = DownloadFormat.Csv;
        protected Dictionary<string, object> _properties = new Dictionary<string, object>();

        /// <summary>
        /// Get the host of the historical server. The environment setting VELRORIA_HISTORICAL_SERVER
        /// points every request at another one, such as a server on this machine.
        /// </summary>
        protected static string Server
        {
            get
            {
                return Environment.GetEnvironmentVariable("VELRORIA_HISTORICAL_SERVER") ?? "https://ds01.marketdata.example";
            }
        }

        /// <summary>
        /// Get or set the username sent to the server
        /// </summary>
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }

        /// <summary>
        /// Get or set the password sent to the server
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// Get or set the symbol the records are asked for
        /// </summary>
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                _symbol = value;
            }
        }

        /// <summary>
        /// Get or set how many seconds the server has to answer
        /// </summary>
        public ushort Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        /// <summary>
        /// Get or set the time of the first record asked for
        /// </summary>
        public DateTime Start
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
            }
        }

        /// <summary>
        /// Get or set the time of the last record asked for
        /// </summary>
        public DateTime End
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
            }
        }

        /// <summary>
        /// Get or set the format in which the server sends back the records
        /// </summary>
        public DownloadFormat DownloadFormat
        {
            get
            {
                return _downloadFormat;
            }
            set
            {
                _downloadFormat = value;
            }
        }

        /// <summary>
        /// Get the request's properties by name, such as "normalizetimestamps"
        /// </summary>
        public Dictionary<string, object> Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Get whether every record's time moves back one hour, which the "normalizetimestamps" property asks for
        /// </summary>
        protected bool AdjustTimestamps
        {
            get
            {
                object normalize;
                return _properties.TryGetValue("normalizetimestamps", out normalize) && Convert.ToBoolean(normalize);
            }
        }

        /// <summary>
        /// Returns the response for this request on demand
        /// </summary>
        public abstract List<IRecord> GetResponse();

        /// <summary>
        /// Build the query url from the parameters of this request.
        /// </summary>
        /// <param name="server">The url of the server's query</param>
        protected virtual string ValidateParameters(string server)
        {
            return server
                + "?username=" + Uri.EscapeDataString(_username)
                + "&password=" + Uri.EscapeDataString(_password)
                + "&symbol=" + Uri.EscapeDataString(_symbol)
                + "&start=" + _start.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                + "&end=" + _end.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                + "&format=" + _downloadFormat.ToString().ToLower();
        }

        /// <summary>
        /// Get the text the server sends back, waiting no longer than Timeout
        /// </summary>
        /// <param name="url">Url for the webservice</param>
        protected string GetWebResponse(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = _timeout * 1000;
            request.ReadWriteTimeout = _timeout * 1000;

            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Get the records of a JSON response, each as its names and values
        /// </summary>
        /// <param name="url">Url for the webservice</param>
        protected List<Dictionary<string, object>> GetJsonResponse(string url)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = int.MaxValue;
            return serializer.Deserialize<List<Dictionary<string, object>>>(GetWebResponse(url));
        }

        /// <summary>
        /// Get the time of a JSON record, moved back one hour when timestamps are adjusted
        /// </summary>
        /// <param name="json">Names and values of the record</param>
        protected DateTime GetTimestamp(Dictionary<string, object> json)
        {
            DateTime timestamp = DateTime.ParseExact((string)json["timestamp"], "s", CultureInfo.InvariantCulture);
            return AdjustTimestamps ? timestamp.Subtract(new TimeSpan(1, 0, 0)) : timestamp;
        }
    }
}
