using System;

namespace velroria.Historical.Client
{
    /// <summary>
    /// Represents a trade tick record interface.
    /// </summary>
    public interface ITick : IRecord
    {
        /// <summary>
        /// Get timestamp of the trade
        /// </summary>
        DateTime Timestamp
        {
            get;
        }

        /// <summary>
        /// Get price of the trade
        /// </summary>
        double Price
        {
            get;
        }

        /// <summary>
        /// Get size of the trade
        /// </summary>
        long Size
        {
            get;
        }
    }
}
