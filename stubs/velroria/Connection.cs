// Stand-in for the market-data vendor's real-time client (namespace velroria): the connection's
// credentials and properties. The stand-in's feed (see Client.cs) needs no login.
using System.Collections.Generic;

namespace velroria
{
    /// <summary>
    /// Credentials and properties the client connects with.
    /// </summary>
    public static class Connection
    {
        private static Dictionary<string, object> _properties = new Dictionary<string, object>();

        public static string Username { get; set; }

        public static string Password { get; set; }

        public static Dictionary<string, object> Properties
        {
            get { return _properties; }
        }
    }
}
