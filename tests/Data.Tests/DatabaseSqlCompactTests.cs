/*
 * Drives the SQL Compact engine directly, each test creating its own .sdf file in the temp folder,
 * which Dispose deletes. CreateDatabase makes the file, opens it Exclusive and runs CreateScript
 * with ExecuteAsBatch, binding @VERSION, @GUID and @SID for the final INSERT; later connections go
 * through Open in ReadWrite mode. AddTask builds an insert with MakeTaskAdd and runs it with a
 * one-record directive and the unique-index directive, and Scalar reads counts. The tests cover
 * the batch, identity retrieval and type round trips, the record-count check, and transaction
 * rollback and nesting.
 */
using System;
using System.Data;
using System.IO;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The SQL Compact engine of Soldetix.Raldalor.Data, driven as the server drives it: create the
    /// file, run the creation script as a batch, open it in a mode, then command it.
    /// </summary>
    public sealed class DatabaseSqlCompactTests : IDisposable
    {
        /// <summary>
        /// Each statement ends with a backslash and a newline, which serves as the statement
        /// separator for the batch run, as the first test checks. The unique index on parent and
        /// name makes a repeated sibling name a constraint violation.
        /// </summary>
        private const string CreateScript =
            "CREATE TABLE [DATABASE] ([DB_VERSION] nvarchar(20) NOT NULL, [DB_GUID] nvarchar(40) NOT NULL, [DB_SID] nvarchar(8) NULL) \\\n" +
            "CREATE TABLE [TASK] ([TSK_ID] int IDENTITY(1,1) PRIMARY KEY, [TSK_PARENT_ID] int NULL REFERENCES [TASK]([TSK_ID]), " +
            "[TSK_ORDER] int NOT NULL, [TSK_NAME] nvarchar(64) NOT NULL, [TSK_CREATED] datetime NOT NULL, [TSK_VISIBLE] bit NOT NULL) \\\n" +
            "CREATE UNIQUE INDEX [IX_NAME_UQ] ON [TASK] ([TSK_PARENT_ID], [TSK_NAME]) \\\n" +
            "INSERT INTO [DATABASE] ([DB_VERSION], [DB_GUID], [DB_SID]) VALUES (@VERSION, @GUID, @SID) \\\n";

        private const string TaskAddText =
            "INSERT INTO [TASK] ([TSK_PARENT_ID], [TSK_ORDER], [TSK_NAME], [TSK_CREATED], [TSK_VISIBLE]) " +
            "VALUES (@TskParentId, @TskOrder, @TskName, @TskCreated, @TskShortcut)";

        private const string TaskCountText = "SELECT COUNT(*) FROM [TASK]";

        /// <summary>
        /// Names the unique index IX_NAME_UQ; it is passed with every ExecuteNonQuery call here,
        /// alongside the record-count directive.
        /// </summary>
        private static readonly ExecutionDirective TaskDupName = ExecutionDirectiveDupValue.ForConstraint("IX_NAME_UQ");

        /// <summary>
        /// Every test calls CreateDatabase before using the file, and File.Delete in Dispose does
        /// not throw if the file was never made.
        /// </summary>
        private readonly string databaseFile = Path.Combine(Path.GetTempPath(), "DataTests-" + Guid.NewGuid().ToString("N") + ".sdf");

        public void Dispose()
        {
            File.Delete(databaseFile);
        }

        [Fact]
        public void ExecuteAsBatch_CreationScript_EveryStatementRuns()
        {
            CreateDatabase();

            using (RaldalorDatabase database = Open(DatabaseOpenMode.ReadWrite))
            {
                using (IRaldalorCommand command = database.CreateCommand("SELECT [DB_VERSION], [DB_GUID], [DB_SID] FROM [DATABASE]"))
                using (IDataReader reader = command.ExecuteReader(true))
                {
                    // ExecuteReader(true) hands back a reader already on the first row, so the
                    // indexer works without Read, and the following Read returning false shows the
                    // batch inserted exactly one header row.
                    Assert.Equal("1.5.1.0", reader["DB_VERSION"]);
                    Assert.Equal("IMPORTDB", reader["DB_SID"]);
                    Assert.False(reader.Read());
                }
                // The TASK table exists but is still empty.
                Assert.Equal(0, Scalar(database, TaskCountText));
            }
        }

        [Fact]
        public void TaskAdd_GetIdentity_ReadsBackInCodeTypes()
        {
            CreateDatabase();
            // No fractional seconds, so the datetime column gives back exactly the same value.
            DateTime created = new DateTime(2024, 5, 6, 7, 8, 9);

            using (RaldalorDatabase database = Open(DatabaseOpenMode.ReadWrite))
            {
                // No identity before the first insert on the connection.
                Assert.Throws<ApplicationException>(() => database.GetIdentity());

                Assert.True(AddTask(database, RaldalorInt.Null, "Work", created));
                // GetIdentity returns the id of the last insert on this connection; with
                // IDENTITY(1,1) in a new table the root gets 1 and the child 2.
                RaldalorInt rootId = database.GetIdentity();
                // The child's parent is the root's id, which the REFERENCES constraint requires to
                // exist.
                Assert.True(AddTask(database, rootId, "Mail", created));
                RaldalorInt childId = database.GetIdentity();
                Assert.Equal(1, rootId.ValueNative);
                Assert.Equal(2, childId.ValueNative);

                using (IRaldalorCommand command = database.CreateCommand("SELECT [TSK_ID], [TSK_PARENT_ID], [TSK_NAME], [TSK_CREATED], [TSK_VISIBLE] FROM [TASK] WHERE [TSK_ID] = @TskId"))
                {
                    command.AddParam("@TskId", childId);
                    using (IDataReader reader = command.ExecuteReader(true))
                    {
                        // ConvertFromObject turns each provider value back into a Raldalor type;
                        // TSK_VISIBLE was written from RaldalorBoolean.True in MakeTaskAdd.
                        Assert.Equal(2, RaldalorInt.ConvertFromObject(reader["TSK_ID"]).ValueNative);
                        Assert.Equal(1, RaldalorInt.ConvertFromObject(reader["TSK_PARENT_ID"]).ValueNative);
                        Assert.Equal("Mail", RaldalorString.ConvertFromObject(reader["TSK_NAME"]).ValueNative);
                        Assert.Equal(created, RaldalorDate.ConvertFromObject(reader["TSK_CREATED"]).ValueNative);
                        Assert.True(RaldalorBoolean.ConvertFromObject(reader["TSK_VISIBLE"]).ValueNative);
                    }
                }
                Assert.Equal(2, Scalar(database, TaskCountText));
            }
        }

        [Fact]
        public void ExecuteNonQuery_RecordCountDiffers_Throws()
        {
            CreateDatabase();

            using (RaldalorDatabase database = Open(DatabaseOpenMode.ReadWrite))
            using (IRaldalorCommand command = database.CreateCommand("UPDATE [TASK] SET [TSK_ORDER] = 2 WHERE [TSK_ID] = @TskId"))
            {
                command.AddParam("@TskId", (RaldalorInt)99);
                // No task 99 exists, so the update touches zero rows, and the One directive makes
                // ExecuteNonQuery throw rather than return.
                ApplicationException ex = Assert.Throws<ApplicationException>(() => command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One, TaskDupName));
                Assert.Contains("number of records processed", ex.Message);
            }
        }

        [Fact]
        public void OpenTransaction_RolledBack_InsertIsGone()
        {
            CreateDatabase();

            using (RaldalorDatabase database = Open(DatabaseOpenMode.ReadWrite))
            {
                using (IRaldalorTransaction transaction = database.OpenTransaction())
                {
                    // The insert goes through the database object, not the transaction, yet still
                    // belongs to the open transaction.
                    Assert.True(AddTask(database, RaldalorInt.Null, "Work", DateTime.Now));
                    // One transaction at a time.
                    ApplicationException ex = Assert.Throws<ApplicationException>(() => database.OpenTransaction());
                    Assert.Contains("nested transactions are not supported", ex.Message);
                }
                // Leaving the using block without Commit discarded the insert.
                Assert.Equal(0, Scalar(database, TaskCountText));

                using (IRaldalorTransaction transaction = database.OpenTransaction())
                {
                    Assert.True(AddTask(database, RaldalorInt.Null, "Work", DateTime.Now));
                    transaction.Commit();
                }
                // After Commit the row persists outside the transaction.
                Assert.Equal(1, Scalar(database, TaskCountText));
            }
        }

        #region helpers
        /// <summary>
        /// As the server creates a database: make the file, open it Exclusive, run the script.
        /// </summary>
        private void CreateDatabase()
        {
            // CreateSqlCompact returns null on success and makes an empty file with no tables.
            Assert.Null(DatabaseFactory.CreateSqlCompact(databaseFile));
            // Exclusive mode is used only for the schema script; every later connection opens
            // ReadWrite.
            using (RaldalorDatabase database = Open(DatabaseOpenMode.Exclusive))
            using (IRaldalorCommand command = database.CreateCommand(CreateScript))
            {
                command.AddParam("@GUID", (RaldalorString)Guid.NewGuid().ToString("N"));
                command.AddParam("@SID", (RaldalorString)"IMPORTDB");
                command.AddParam("@VERSION", (RaldalorString)"1.5.1.0");
                // All three parameters are named and are used only by the last statement of the
                // batch.
                command.ExecuteAsBatch();
            }
        }

        private RaldalorDatabase Open(DatabaseOpenMode openMode)
        {
            RaldalorDatabase database = DatabaseFactory.GetDbInstance(DatabaseEngineType.EngineSqlCompact);
            Assert.Null(database.OpenConnection(DatabaseFactory.GetSpecificationSqlCompact(databaseFile, openMode)));
            return database;
        }

        /// <summary>
        /// TSK_ORDER is fixed at 1 for every task, so ordering plays no part in these tests; the
        /// caller disposes the command.
        /// </summary>
        private static IRaldalorCommand MakeTaskAdd(RaldalorDatabase database, RaldalorInt parentId, string name, DateTime created)
        {
            IRaldalorCommand command = database.CreateCommand(TaskAddText);
            command.AddParam("@TskParentId", parentId);
            command.AddParam("@TskOrder", (RaldalorInt)1);
            command.AddParam("@TskName", (RaldalorString)name);
            command.AddParam("@TskCreated", (RaldalorDate)created);
            command.AddParam("@TskShortcut", RaldalorBoolean.True);
            return command;
        }

        private static bool AddTask(RaldalorDatabase database, RaldalorInt parentId, string name, DateTime created)
        {
            using (IRaldalorCommand command = MakeTaskAdd(database, parentId, name, created))
            {
                // Returns the outcome of the directives; every caller here expects true for a new
                // name.
                return command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One, TaskDupName);
            }
        }

        private static int Scalar(RaldalorDatabase database, string commandText)
        {
            using (IRaldalorCommand command = database.CreateCommand(commandText))
            {
                // COUNT(*) is read back as an int.
                return command.ExecuteScalar<int>();
            }
        }
        #endregion
    }
}
