using System;
using System.Collections.Generic;

namespace velroria.Historical.Client
{
    /// <summary>
    /// MinuteRequest message request responsible for retrieving the bars of a symbol from the server.
    /// </summary>
    public class MinuteRequest : velroria.Historical.Client.Request
    {
        private short _interval = 1;

        /// <summary>
        /// Get or set how many minutes each bar spans
        /// </summary>
        public short Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
            }
        }

        /// <summary>
        /// Validate parameters for any inconsistancies.
        /// </summary>
        /// <param name="server">The url of the server to be validated.</param>
        protected override string ValidateParameters(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                server = Server + "/historical/queryminute.ashx";
            }

            return base.ValidateParameters(server) + "&interval=" + _interval;
        }

        /// <summary>
        /// Returns the bars of Interval minutes between Start and End in time order
        /// </summary>
        public override List<IRecord> GetResponse()
        {
            List<IRecord> records = new List<IRecord>();

            try
            {
                foreach (Dictionary<string, object> json in GetJsonResponse(ValidateParameters(null)))
                {
                    records.Add(new Minute(GetTimestamp(json), Convert.ToDouble(json["open"]), Convert.ToDouble(json["high"]),
                        Convert.ToDouble(json["low"]), Convert.ToDouble(json["close"]), Convert.ToInt64(json["volume"])));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error retrieving response from the server", e);
            }

            return records;
        }
    }
}
