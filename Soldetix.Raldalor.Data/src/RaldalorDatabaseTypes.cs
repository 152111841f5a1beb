namespace Soldetix.Raldalor.Data
{
    using System.Data; // Reading meta-data

    /// <summary>
    /// The type of engine this instance is currently connected to.
    /// </summary>
    /// <seealso cref="M:RaldalorDatabase.NewCommand()"/>
    public enum DatabaseEngineType : int
    {
        /// <summary>
        /// The instance is connected to an OLEDB 2.6+ database engine.
        /// </summary>
        EngineOleDb         = 0x00,

        /// <summary>
        /// The instance is connected to a SQL Mobile/SQL CE database engine.
        /// </summary>
        EngineSqlCompact    = 0x01,
    }

    /// <summary>
    /// Defines the allowed operations on a database when opening a connection.
    /// </summary>
    public enum DatabaseOpenMode : int
    {
        /// <summary>
        /// Allow read-only operations on the database.
        /// </summary>
        ReadOnly    = 0x00,

        /// <summary>
        /// Allow read / write operations on the database.
        /// </summary>
        ReadWrite   = 0x01,

        /// <summary>
        /// Exclusive operations on the database (will prevent operations outside this process).
        /// </summary>
        Exclusive   = 0x02,
    }
}
