namespace velroria.Historical.Client
{
    /// <summary>
    /// Represents the fields of a record, by name and by index.
    /// </summary>
    public interface IFieldCollection
    {
        /// <summary>
        /// Get record field by its name
        /// </summary>
        object this[string field]
        {
            get;
        }

        /// <summary>
        /// Get record field at a specific index, starting at 1
        /// </summary>
        object this[int field]
        {
            get;
        }

        /// <summary>
        /// Get list of field names for this record
        /// </summary>
        string[] FieldNames
        {
            get;
        }
    }
}
