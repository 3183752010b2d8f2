using System;

namespace velroria.Historical.Client
{
    /// <summary>
    /// Represents a minute bar record interface.
    /// </summary>
    public interface IMinute : IRecord
    {
        /// <summary>
        /// Get timestamp of the bar
        /// </summary>
        DateTime Timestamp
        {
            get;
        }

        /// <summary>
        /// Get open price of the bar
        /// </summary>
        double Open
        {
            get;
        }

        /// <summary>
        /// Get high price of the bar
        /// </summary>
        double High
        {
            get;
        }

        /// <summary>
        /// Get low price of the bar
        /// </summary>
        double Low
        {
            get;
        }

        /// <summary>
        /// Get close price of the bar
        /// </summary>
        double Close
        {
            get;
        }

        /// <summary>
        /// Get volume of the bar
        /// </summary>
        long Volume
        {
            get;
        }
    }
}
