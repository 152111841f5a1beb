using System;
using System.IO;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Types;
using Xunit;

namespace UI2.Tests
{
    /// <summary>
    /// Edit > Database converter: DatabaseConversionForm converting the chosen source into the
    /// chosen target (the two file dialogs are the user's part).
    /// </summary>
    [Collection("UI2")]
    public sealed class ConverterTests
    {
        private readonly AppFixture app;

        public ConverterTests(AppFixture app)
        {
            this.app = app;
        }

        private static void Convert(DatabaseConversionForm form, string source, string target)
        {
            AppFixture.Field<TextBox>(form, "tbDbPath").Text = source;
            AppFixture.Field<TextBox>(form, "tbTargetDb").Text = target;
            AppFixture.Call(form, "DoConversion");
        }

        [Fact]
        public void OlderDatabaseIsConvertedIntoANewFileWithItsTasksAndWorkItems()
        {
            string source = app.OpenNewDatabase();
            RaldalorInt mail = app.Task(RaldalorInt.Null, "Mail");
            DateTime start = new DateTime(2024, 3, 5, 9, 0, 0);
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, start, start.AddHours(1), "Inbox"));
            app.CloseDatabase();
            using (RaldalorDatabase db = DatabaseFactory.GetDbInstance(DatabaseEngineType.EngineSqlCompact))
            {
                Assert.Null(db.OpenConnection(DatabaseFactory.GetSpecificationSqlCompact(source, DatabaseOpenMode.ReadWrite)));
                using (IRaldalorCommand command = db.CreateCommand("UPDATE [DATABASE] SET DB_VERSION = @VERSION"))
                {
                    command.AddParam("@VERSION", (RaldalorString)"1.5.0.0");
                    command.ExecuteNonQuery();
                }
            }

            string target = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".sdf");
            using (var form = new DatabaseConversionForm())
            {
                Convert(form, source, target);
                Assert.Equal(AppFixture.Field<TextTranslator>(form, "txtConverted").ResText, AppFixture.Field<Label>(form, "lblConversion").Text);
            }

            AppFixture.Ok(CoreCtx.ServerHost.Open(target));
            RaldalorInt converted = RaldalorInt.Null;
            foreach (DtoTask task in app.Logic.GetTaskTree().EnumerateTasks(RaldalorInt.Null))
                converted = task.Id;
            Assert.Equal("Mail", app.Logic.GetTaskPath(converted));
            int items = 0;
            app.Logic.EnumerateWorkItems(converted, RaldalorDate.Null, RaldalorDate.Null, wi => { items++; Assert.Equal("Inbox", wi.Description.ValueNative); });
            Assert.Equal(1, items);
        }

        [Fact]
        public void FailedConversionRemovesItsTarget()
        {
            app.CloseDatabase();
            string source = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".sdf");
            File.WriteAllText(source, "not a database");
            string target = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".sdf");
            File.WriteAllText(target, "partly written");
            using (var form = new DatabaseConversionForm())
            {
                Convert(form, source, target);
                Assert.Equal(AppFixture.Field<TextTranslator>(form, "txtConvertFailed").ResText, AppFixture.Field<Label>(form, "lblConversion").Text);
                Assert.NotEqual(string.Empty, AppFixture.Field<Label>(form, "lblConversion2").Text);
            }
            Assert.False(File.Exists(target));
        }
    }
}
