using System;
using System.Collections.Generic;

namespace velroria.Historical.Client
{
    /// <summary>
    /// TickRequest message request responsible for retrieving the trades of a symbol from the server.
    /// </summary>
    public class TickRequest : velroria.Historical.Client.Request
    {
        /// <summary>
        /// Validate parameters for any inconsistancies.
        /// </summary>
        /// <param name="server">The url of the server to be validated.</param>
        protected override string ValidateParameters(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                server = Server + "/historical/querytick.ashx";
            }

            return base.ValidateParameters(server);
        }

        /// <summary>
        /// Returns the trades between Start and End in time order
        /// </summary>
        public override List<IRecord> GetResponse()
        {
            List<IRecord> records = new List<IRecord>();

            try
            {
                foreach (Dictionary<string, object> json in GetJsonResponse(ValidateParameters(null)))
                {
                    records.Add(new Tick(GetTimestamp(json), Convert.ToDouble(json["price"]), Convert.ToInt64(json["size"])));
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
