/*
 * Drives DatabaseConversionForm without showing it: the private text boxes receive the source and
 * target paths, and the private DoConversion runs through AppFixture's reflection helpers. The
 * test feeds a non-database source and an existing target, then checks the failure labels and that
 * the target was removed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CyroRo;
using Soldetix.Raldalor.Framework.Components;
using Xunit;

namespace Dialogs.Tests
{
    /// <summary>
    /// Edit > Database converter: DatabaseConversionForm converting the chosen source into the
    /// chosen target (the two file dialogs are the user's part).
    /// </summary>
    [Collection("Dialogs")]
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
        public void FailedConversionRemovesItsTarget()
        {
            // The shared fixture's database is closed before conversion.
            app.CloseDatabase();
            string source = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".sdf");
            // Plain text makes conversion fail.
            File.WriteAllText(source, "not a database");
            string target = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".sdf");
            // The target exists beforehand, so its absence afterwards shows the failed conversion
            // deleted it.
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
