/*
 * V15 queries; DatabaseCreator loads CreateDatabase to build and seed a new database.
 */
namespace CyroRo.Server.V15.Library
{
    internal enum QueryName
    {
        CreateDatabase,
        GetVersion
    }
}
