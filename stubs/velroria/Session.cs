// Stand-in for the market-data vendor's real-time client (namespace velroria): one trading session
// of a quote, filled from the feed's quote lines (see Client.cs).
namespace velroria
{
    /// <summary>
    /// Prices and volume of a symbol in one trading session.
    /// </summary>
    public class Session
    {
        public double Open1 { get; internal set; }
        public double Open2 { get; internal set; }
        public double Close1 { get; internal set; }
        public double Close2 { get; internal set; }
        public double High { get; internal set; }
        public double Low { get; internal set; }
        public double Last { get; internal set; }
        public uint LastSize { get; internal set; }
        public double Change { get; internal set; }
        public uint Volume { get; internal set; }
        public string TradeSession { get; internal set; }
    }
}
