namespace velroria.Historical.Client
{
    /// <summary>
    /// Represents the interface every historical data record shares.
    /// </summary>
    public interface IRecord
    {
    }
}
