namespace velroria.Historical.Client
{
    /// <summary>
    /// Represents a LastUpdate record interface.
    /// </summary>
    public interface ILastUpdate : IRecord
    {
        /// <summary>
        /// Get symbol of the record
        /// </summary>
        string Symbol
        {
            // Symbol is read-only here; the concrete LastUpdate also has an internal setter.
            get;
        }
    }
}
