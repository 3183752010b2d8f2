using System;

namespace velroria.Historical.Client
{
    /// <summary>
    /// This class represents a tick record which contains one trade of a symbol.
    /// </summary>
    public class Tick : ITick
    {
        private DateTime _timestamp;
        private double _price;
        private long _size;

        /// <summary>
        /// Creates a new Tick record
        /// </summary>
        /// <param name="timestamp">Time of the trade</param>
        /// <param name="price">Price of the trade</param>
        /// <param name="size">Size of the trade</param>
        internal Tick(DateTime timestamp, double price, long size)
        {
            _timestamp = timestamp;
            _price = price;
            _size = size;
        }

        /// <summary>
        /// Get timestamp of the trade
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        /// <summary>
        /// Get price of the trade
        /// </summary>
        public double Price
        {
            get
            {
                return _price;
            }
        }

        /// <summary>
        /// Get size of the trade
        /// </summary>
        public long Size
        {
            get
            {
                return _size;
            }
        }
    }
}
