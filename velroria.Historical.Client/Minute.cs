using System;

namespace velroria.Historical.Client
{
    /// <summary>
    /// This class represents a minute record which contains one bar of a symbol.
    /// </summary>
    public class Minute : IMinute
    {
        private DateTime _timestamp;
        private double _open;
        private double _high;
        private double _low;
        private double _close;
        private long _volume;

        /// <summary>
        /// Creates a new Minute record
        /// </summary>
        /// <param name="timestamp">Time the bar starts</param>
        /// <param name="open">Price of the first trade</param>
        /// <param name="high">Highest price</param>
        /// <param name="low">Lowest price</param>
        /// <param name="close">Price of the last trade</param>
        /// <param name="volume">Sum of the trade sizes</param>
        internal Minute(DateTime timestamp, double open, double high, double low, double close, long volume)
        {
            _timestamp = timestamp;
            _open = open;
            _high = high;
            _low = low;
            _close = close;
            _volume = volume;
        }

        /// <summary>
        /// Get timestamp of the bar
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        /// <summary>
        /// Get open price of the bar
        /// </summary>
        public double Open
        {
            get
            {
                return _open;
            }
        }

        /// <summary>
        /// Get high price of the bar
        /// </summary>
        public double High
        {
            get
            {
                return _high;
            }
        }

        /// <summary>
        /// Get low price of the bar
        /// </summary>
        public double Low
        {
            get
            {
                return _low;
            }
        }

        /// <summary>
        /// Get close price of the bar
        /// </summary>
        public double Close
        {
            get
            {
                return _close;
            }
        }

        /// <summary>
        /// Get volume of the bar
        /// </summary>
        public long Volume
        {
            get
            {
                return _volume;
            }
        }
    }
}
