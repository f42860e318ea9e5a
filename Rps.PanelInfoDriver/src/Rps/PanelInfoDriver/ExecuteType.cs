namespace Rps.PanelInfoDriver
{
    /// <summary>
    /// Selects which ADO-style execution call is used.
    /// </summary>
    public enum ExecuteType
    {
        /// <summary>
        /// Executes the reader - returns values from the database in a table
        /// </summary>
        ExecuteReader,
        /// <summary>
        /// executes the non query - inserts, updates, DDL
        /// </summary>
        ExecuteNonQuery,
        /// <summary>
        /// Executes scalar
        /// </summary>
        ExecuteScalar
    }
}
