// Stand-in for the market-data vendor's real-time client (namespace velroria): a book quote, from
// the feed's book lines (see Client.cs).
namespace velroria
{
    /// <summary>
    /// A quote of the order book, as the bytes its source sent.
    /// </summary>
    public class BookQuote
    {
        public BookQuote(byte[] source)
        {
            Source = source;
        }

        public byte[] Source { get; private set; }
    }
}
