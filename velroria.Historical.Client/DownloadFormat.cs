namespace velroria.Historical.Client
{
    /// <summary>
    /// Format in which the server sends back the records.
    /// </summary>
    public enum DownloadFormat
    {
        Csv,
        Xml,
        JSON
    }
}
