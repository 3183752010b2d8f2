// Stand-in for the market-data vendor's real-time client (namespace velroria): a symbol's quote,
// merged from the feed's quote lines (see Client.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace velroria
{
    /// <summary>
    /// The latest quote of a symbol; its session values are in Sessions["combined"].
    /// </summary>
    public class Quote
    {
        public Quote(string symbol)
        {
            Symbol = symbol;
            Sessions = new Dictionary<string, Session>();
            Sessions["combined"] = new Session();
        }

        public string Symbol { get; private set; }
        public Dictionary<string, Session> Sessions { get; private set; }
        public double Bid { get; internal set; }
        public double Ask { get; internal set; }
        public uint BidSize { get; internal set; }
        public uint AskSize { get; internal set; }
        public DateTime Timestamp { get; internal set; }
        public char Record { get; internal set; }
        public char Subrecord { get; internal set; }
        public char Exchange { get; internal set; }
        public char Element { get; internal set; }

        /// <summary>
        /// Sets the field of this quote, or else of its combined session, that has the name given
        /// (in any case), from its text.
        /// </summary>
        internal void Set(string name, string value)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            object target = this;
            PropertyInfo property = typeof(Quote).GetProperty(name, flags);
            if (property == null)
            {
                target = Sessions["combined"];
                property = typeof(Session).GetProperty(name, flags);
            }
            property.SetValue(target, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
        }
    }
}
