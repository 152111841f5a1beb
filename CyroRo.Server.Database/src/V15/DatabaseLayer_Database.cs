/*
 * Reads the database descriptor record by running the DatabaseQuery SQL text and handing the
 * reader to RecordFactory, which builds the record from the reader's fields.
 */
namespace CyroRo.Server.V15
{
    using System.Data;

    using Soldetix.Raldalor.Data;

    using CyroRo.Server.V15.Library;

    public sealed partial class DatabaseLayer: DatabaseLayerCore
    {
        public RecordDatabase DatabaseQuery()
        {
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.DatabaseQuery)))
            using(IDataReader dataReader = command.ExecuteReader(true))
            {
                return RecordFactory.MakeInstanceOfDatabase(dataReader);
            }
        }
    }
}
