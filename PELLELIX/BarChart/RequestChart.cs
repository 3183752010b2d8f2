/*
 * Fetches price records for one symbol over a date range and passes them as text chunks to a
 * queue, locking its SyncRoot for each Enqueue. GetChart picks the path by sInterval: tick and
 * one-minute data come through the historical client's request objects, while monthly, weekly and
 * daily data come from an HTTP query whose comma-separated reply is parsed line by line. For a
 * known interval, both paths write a header line and then one r= line per record, with its time as
 * Unix seconds from GetUTCTime. After every 2000 records they add a Z= line and queue the chunk,
 * and they finish with a last chunk ending in z=. The public fields must be set before GetChart is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Net;
using velroria.Historical.Client;
using System.Threading;


namespace BarChart
{
    public class RequestChart
    {
        public string sUsername;
        public string sPassword;
        public string sSymbol;
        /// <summary>
        /// Only copied into the header line, after R= and ahead of sInterval.
        /// </summary>
        public string sEnsign;
        /// <summary>
        /// Has Unspecified kind; GetUTCTime subtracts its ticks, so results count whole seconds
        /// from it.
        /// </summary>
        public DateTime dt1970 = new DateTime(1970, 1, 1);
        // Central time, whose daylight saving GetUTCTime follows on a machine in any zone
        private static readonly TimeZoneInfo tzCentral = GetCentralTimeZone();

        public DateTime dtStartDateTime;
        public DateTime dtStopDateTime;
        /// <summary>
        /// "T" means ticks, "1" one-minute bars, and "M", "W" and "D" monthly, weekly and daily
        /// bars; any other value queues nothing.
        /// </summary>
        public string sInterval;
        /// <summary>
        /// Buffer for the chunk being built: each request method resets it to the header and
        /// empties it after every queued chunk, so after GetChart it still holds the last chunk
        /// sent.
        /// </summary>
        public string sBars;

        /// <summary>
        /// Example: sInterval "D" goes to RequestHistory, while "T" goes to RequestIntraday.
        /// </summary>
        public void GetChart(ref Queue data)
        {      
            if ( (sInterval == "1") || (sInterval == "T") ) 
            {
                RequestIntraday(ref data);
            }
            else
            {
                RequestHistory(ref data);
            }
        }

        private void RequestHistory(ref Queue data)
        {
            int day, month, year;
            string sDateTime;
            string[] sDate;

            // Counts records since the last chunk was queued, not in total.
            int record_count = 0;

            string URI = (Environment.GetEnvironmentVariable("PELLELIX_DATA_SERVER") ?? "https://datasrv.velroria.com") + "/isv/data.htx";
            // Uri.EscapeDataString throws on null, and these lines sit outside any try, so the
            // exception reaches the caller with nothing queued.
            URI += "?username=" + Uri.EscapeDataString(sUsername);
            URI += "&password=" + Uri.EscapeDataString(sPassword);
            URI += "&symbol=" + Uri.EscapeDataString(sSymbol);
            // Each date becomes two-digit month, day and year: 5 March 2021 becomes 030521.
            URI += "&startdate=" + dtStartDateTime.ToString("MMddyy");
            URI += "&enddate=" + dtStopDateTime.ToString("MMddyy");

            switch (sInterval)
            {
                case "M":
                    URI += "&data=monthlycontinue";
                    break;

                case "W":
                    URI += "&data=weeklycontinue";
                    break;

                case "D":
                    URI += "&data=dailycontinue";
                    break;

                // Returns before anything is queued, not even z=.
                default:
                    return;
            }

            URI += "&volume=contract";

            string contents;

            try
            {
                using (WebClient client = new WebClient())
                {
                    contents = client.DownloadString(URI);
                }
            }
            catch
            {
                // A failed download still ends the chart, with no bars
                contents = "";
            }

            // After a failed download, the empty text splits into lines with fewer than six
            // fields, so the queue gets only the header and z=.
            contents += "\r\n";

            try
            {
                // PELLELIX gets the records in chunks of up to 2000 bars
                sBars = "R=" + sEnsign + "," + sInterval + "\r\n";

                foreach (string line in contents.Split('\n'))
                {
                    string strBar = line;
                    int pos = strBar.IndexOf('\r');
                    if (pos > 0)     // remove the CR
                    {
                        strBar = strBar.Remove(pos);
                    }

                    string[] data_fields = strBar.Split(',');
                    int field_count = data_fields.Length;

                    // Field 1 holds the date as month/day/year; shorter lines, such as blank ones,
                    // are passed over.
                    if (field_count >= 6)
                    {
                        sDateTime = data_fields[1];

                        sDate = sDateTime.Split('/');
                        if (sDate.Length >= 3)
                        {
                            DateTime dt;
                            try
                            {
                                month = Convert.ToInt32(sDate[0]);      // normalize the stamp
                                day = Convert.ToInt32(sDate[1]);        // to midnight UTC
                                year = Convert.ToInt32(sDate[2]);

                                // Set to one millisecond past midnight; the whole-second division
                                // in GetUTCTime drops it.
                                dt = new DateTime(year,month,day,0,0,0,1);
                            }
                            catch
                            {
                                continue;   // a line with a bad date is skipped, not the rest
                            }

                            sDateTime = Convert.ToString(GetUTCTime(dt));

                            sBars += "r=";
                            sBars += sDateTime + ",";
                            sBars += data_fields[2] + ",";
                            sBars += data_fields[3] + ",";
                            sBars += data_fields[4] + ",";
                            sBars += data_fields[5] + ",";
                            // A missing seventh field is written as 0.
                            if (field_count > 6)
                            {
                                sBars += data_fields[6] + "\r\n";
                            }
                            else
                            {
                                sBars += "0\r\n";
                            }

                            // Example: 4500 records give two entries of 2000 records, each ending
                            // in Z=, and then one of 500 ending in z=. Only the first entry
                            // carries the R= header, and exactly 2000 records leave a last entry
                            // holding only z=.
                            if (++record_count >= 2000)
                            {
                                sBars += "Z=\r\n";
                                record_count = 0;
                                lock (data.SyncRoot)
                                {
                                    data.Enqueue(sBars);
                                    sBars = "";
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Also runs after an exception in the loop, so the chunk built so far still goes out
            // with z=.
            sBars += "z=\r\n";
            lock (data.SyncRoot)
            {
                data.Enqueue(sBars);
            }
        }


        /// <summary>
        /// The whole record list comes back from GetResponse before any chunk is built, and a
        /// failure there queues just the header and z=.
        /// </summary>
        private void RequestIntraday(ref Queue data)
        {
            Request request = null;

            switch (sInterval)
            {
                case "T":
                    request = new TickRequest();
                    break;

                case "1":
                    request = new MinuteRequest();
                    ((MinuteRequest)request).Interval = 1;
                    break;

                default:
                    return;
            }

            int record_count = 0;

            try
            {
                request.Username = sUsername;
                request.Password = sPassword;
                request.Symbol = sSymbol;
                request.Timeout = 30; /* 30 second timeout for non-responsive API server */
                request.Start = dtStartDateTime;
                request.End = dtStopDateTime;
                request.DownloadFormat = DownloadFormat.JSON;     /* JSON object download */
                request.Properties["normalizetimestamps"] = true;

                sBars = "R=" + sEnsign + "," + sInterval + "\r\n";

                List<IRecord> response = request.GetResponse();

                foreach (IRecord record in response)
                {
                    sBars += "r=";
                    // Records that are not IMinute are cast to ITick, which gives tick lines of
                    // time, price and size.
                    if (record is IMinute)
                    {
                        sBars += Convert.ToString(GetUTCTime(((IMinute)record).Timestamp)) + ",";
                        sBars += ((IMinute)record).Open + ",";
                        sBars += ((IMinute)record).High + ",";
                        sBars += ((IMinute)record).Low + ",";
                        sBars += ((IMinute)record).Close + ",";
                        sBars += ((IMinute)record).Volume + "\r\n";
                    }
                    else
                    {
                        sBars += Convert.ToString(GetUTCTime(((ITick)record).Timestamp)) + ",";
                        sBars += ((ITick)record).Price + ",";
                        sBars += ((ITick)record).Size + "\r\n";
                    }

                    if (++record_count >= 2000)
                    {
                        sBars += "Z=\r\n";
                        record_count = 0;
                        lock (data.SyncRoot)
                        {
                            data.Enqueue(sBars);
                            sBars = "";
                        }
                    }
                }
            }
            catch
            {
            }

            // A failed request still ends the chart, after the bars it has
            sBars += "z=\r\n";
            lock (data.SyncRoot)
            {
                data.Enqueue(sBars);
            }
        }

        /// <summary>
        /// Tries the Windows id first and falls back to the IANA id only when it is not found; any
        /// other failure surfaces as a TypeInitializationException on first use of the class.
        /// </summary>
        private static TimeZoneInfo GetCentralTimeZone()
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time");
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.FindSystemTimeZoneById("America/Chicago");     // its IANA name, as Mono knows it
            }
        }

        /// <summary>
        /// Treats dt as Central wall time: it adds six hours for the standard offset, takes one
        /// hour back when that UTC instant falls in Central daylight time, and returns whole
        /// seconds since 1970; any exception is rethrown to the caller.
        /// </summary>
        public long GetUTCTime(DateTime dt)
        {
            long l = 0;

            try
            {
                dt = dt.AddHours(6);
                // Example: 15 Jan 2020 00:00 becomes 06:00 UTC, so 1579068000, while 1 Jul 2020
                // 00:00 becomes 05:00 UTC, so 1593579600.
                if (tzCentral.IsDaylightSavingTime(DateTime.SpecifyKind(dt, DateTimeKind.Utc)))
                {
                    dt = dt.AddHours(-1);
                }
                l = (dt.Ticks - dt1970.Ticks) / TimeSpan.TicksPerSecond;
            }
            catch
            {
                l = 0;
                throw;
            }

            return (l);
        }
    }

}
