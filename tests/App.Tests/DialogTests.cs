/*
 * Drives the licence, licence-query and help dialogs with a scripted Ui. Each Then step gets the
 * next form shown and returns false when the form is not the one it expects. Otherwise it works
 * the form's controls and copies what it sees into locals. Ui.RunSta runs the core setup and the
 * dialog on one STA thread, and the assertions run only after it returns. A form that no step
 * claims ends up in ui.Unexpected as text, as the help test shows.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CyroRo.App;
using Soldetix.Raldalor.Framework;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Licence, About and Help dialogs of the program.
    /// </summary>
    [Collection("App")]
    public class DialogTests : IDisposable
    {
        public DialogTests()
        {
            TestEnv.Ensure();
        }

        public void Dispose()
        {
            CoreCtx.Dispose();
        }

        /// <summary>
        /// Both stages of the core are initialized inside RunSta, on the same thread that builds
        /// the dialogs.
        /// </summary>
        private static void InitializeCore()
        {
            CoreCtx.InitializeS1();
            CoreCtx.InitializeS2(null);
        }

        [Fact]
        public void LicenseDialogShowsUnregisteredAndRefusesAPastedLicense()
        {
            // The locals start with values the assertions reject, so a step that never ran makes
            // the test fail.
            string noLicense = null, statusPrivate = null, failure = null;
            bool licenseChanged = true;
            Ui ui = new Ui()
                .Then(form => {
                    if (!(form is DlgLicense)) return false;
                    // The label's text is taken only while it is visible; if it is hidden, null
                    // makes the "unregistered" check fail.
                    noLicense = Ui.Find<Label>(form, "label1").Visible ? Ui.Find<Label>(form, "label1").Text : null;
                    Ui.Find<Button>(form, "btnManage").PerformClick();
                    // The private status is read only after Manage has been clicked, and it must
                    // say "Invalid license (error 1)".
                    statusPrivate = Ui.Find<Label>(form, "lblStatusPrivate").Text;
                    Ui.Click(form, "btnInstallPrivate");
                    return true;
                })
                .Then(form => {
                    if (!(form is DlgQueryLicense)) return false;
                    // The clipboard text is pasted as a licence whose key cannot be verified, so
                    // installing it must fail.
                    Clipboard.SetText("CYRORO LICENSE\r\nNAME: Somebody\r\nKEY: 1234-5678");
                    Ui.Click(form, "btnPasteFromClipboard");
                    Ui.Click(form, "btnOk");
                    return true;
                })
                .Then(form => {
                    // This step takes whatever form comes next without a type check, so it expects
                    // the failure message.
                    failure = Ui.AllText(form);
                    form.Close();
                    // The licence dialog's Close is queued with BeginInvoke, so it runs from the
                    // message loop after this handler has returned.
                    Form license = Application.OpenForms["DlgLicense"];
                    license.BeginInvoke(new Action(license.Close));
                    return true;
                });

            Ui.RunSta(() => {
                InitializeCore();
                ui.Run(() => {
                    using (DlgLicense dlg = new DlgLicense()) {
                        dlg.ShowDialog();
                        // LicenseChanged is read before the using block disposes the dialog, and
                        // it must stay false after the refused install.
                        licenseChanged = dlg.LicenseChanged;
                    }
                });
            });

            Assert.Equal(new string[0], ui.Unexpected);
            Assert.Equal(0, ui.Pending);
            Assert.Contains("unregistered", noLicense);
            Assert.Equal("Invalid license (error 1)", statusPrivate);
            Assert.Contains("Installing the license failed.", failure);
            Assert.Contains("cannot be verified", failure);
            Assert.False(licenseChanged);
            // A refused licence must not leave a user licence file behind.
            Assert.False(File.Exists(LocationManager.FileLicenseUser));
        }

        [Fact]
        public void QueryLicenseRefusesEmptyTextAndCharactersOutsidePrintableAscii()
        {
            bool okEnabledEmpty = true, okEnabledInvalid = true;
            string failure = null;
            Ui ui = new Ui()
                .Then(form => {
                    if (!(form is DlgQueryLicense)) return false;
                    okEnabledEmpty = Ui.Find<Button>(form, "btnOk").Enabled;
                    // A tab is outside printable ASCII. (Mono's X11 clipboard does not hand back
                    // text beyond ASCII to its own process, so no such character is pasted here.)
                    Clipboard.SetText("CYRORO\tLICENSE");
                    // Pasting alone must bring up the error, with no OK click. The error reports
                    // the tab by its character code 9.
                    Ui.Click(form, "btnPasteFromClipboard");
                    return true;
                })
                .Then(form => {
                    failure = Ui.AllText(form);
                    form.Close();
                    Form query = Application.OpenForms["DlgQueryLicense"];
                    // After the invalid paste the query dialog is still open, and its OK button
                    // must still be disabled.
                    okEnabledInvalid = Ui.Find<Button>(query, "btnOk").Enabled;
                    query.BeginInvoke(new Action(query.Close));
                    return true;
                });

            Ui.RunSta(() => {
                InitializeCore();
                ui.Run(() => {
                    using (DlgQueryLicense dlg = new DlgQueryLicense()) {
                        dlg.ShowDialog();
                    }
                });
            });

            Assert.Empty(ui.Unexpected);
            Assert.False(okEnabledEmpty);
            Assert.Contains("Character \"9\" is invalid in the license text.", failure);
            Assert.False(okEnabledInvalid);
        }

        [Fact]
        public void HelpShowsItsNoHelpNotice()
        {
            Ui ui = new Ui();
            Ui.RunSta(() => {
                InitializeCore();
                // With no steps, the help notice is the only form shown, and it must be the single
                // unexpected entry.
                ui.Run(() => HelpCenter.TableOfContents());
            });

            Assert.Single(ui.Unexpected);
            Assert.Contains("There is no help for the beta version.", ui.Unexpected[0]);
        }
    }
}
