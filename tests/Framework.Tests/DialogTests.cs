/*
 * Tests InformationDialog's rules for buttons and content, DialogBoxEx's button layout, and
 * WindowManager's modal lock. TestDialog exposes DialogBoxEx's OK, Cancel and Help buttons so that
 * their bounds and visibility can be checked. In the layout test the dialog is shown non-modally
 * and Application.DoEvents is called so that layout runs before positions are read. The last test
 * reads WindowManager's state from inside the dialog's Shown handler while ShowDialog is still
 * running, then again after the dialog closes.
 */
using System;
using System.Windows.Forms;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Win32.Enums;
using Xunit;

namespace Framework.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Exposes the base class's button fields, which the tests read directly.
        /// </summary>
        sealed class TestDialog : DialogBoxEx
        {
            public Button Ok { get { return btnOk; } }
            public Button Cancel { get { return btnCancel; } }
            public Button Help { get { return btnHelp; } }
        }

        [Fact]
        public void InformationDialogTakesOneSetOfButtonsAndOneHelpButton()
        {
            using (var dlg = InformationDialog.MakeInstance("Caption", "Message", IdiIcon.Question))
            {
                dlg.AddYesNoButtons("Yes", "No");
                // A second set of buttons of any kind is refused with an ApplicationException.
                var ex = Assert.Throws<ApplicationException>(() => dlg.AddButtons("a", "b", "c", "d"));
                Assert.Equal("InformationDialog.AddButtons: the information dialog already has its buttons.", ex.Message);
                // The refusal does not depend on which kind of set was added first.
                Assert.Throws<ApplicationException>(() => dlg.AddYesNoButtons("Yes", "No"));

                dlg.AddHelpButton(5);
                // Only one help button is allowed.
                ex = Assert.Throws<ApplicationException>(() => dlg.AddHelpButton(6));
                Assert.Contains("already has a help button", ex.Message);
            }
        }

        [Fact]
        public void InformationDialogRefusesToShowWithoutButtonsOrInformation()
        {
            using (var dlg = InformationDialog.MakeInstance("Caption", "Message", IdiIcon.Question))
            {
                dlg.AddHelpButton(5);   // a help button alone is no answer
                var ex = Assert.Throws<ApplicationException>(() => dlg.ExecuteDialog());
                Assert.Equal("InformationDialog.ExecuteDialog: the information dialog has no buttons.", ex.Message);
            }
            // An empty message is refused at ExecuteDialog even when buttons are present.
            using (var dlg = InformationDialog.MakeInstance("Caption", "", IdiIcon.Question))
            {
                dlg.AddYesNoButtons("Yes", "No");
                var ex = Assert.Throws<ApplicationException>(() => dlg.ExecuteDialog());
                Assert.Contains("has no message to show", ex.Message);
            }
        }

        [Fact]
        public void DialogButtonsShowInOneRowAndHelpRaisesHelpClicked()
        {
            using (var dlg = new TestDialog())
            {
                int helpClicks = 0;
                dlg.HelpClicked += (s, e) => helpClicks++;
                dlg.HelpButtonVisible = true;
                dlg.Show();
                // Lets the shown dialog lay out its buttons before their bounds are read.
                Application.DoEvents();

                Button[] row = { dlg.Ok, dlg.Cancel, dlg.Help };
                foreach (Button b in row)
                {
                    Assert.True(b.Visible);
                    // Maps each button's bounds to screen coordinates and back into dialog
                    // coordinates, so the check holds only if the whole button lies inside the
                    // client area.
                    Assert.True(dlg.ClientRectangle.Contains(dlg.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))));
                }
                // All three buttons sit in one row, left to right, without touching.
                Assert.True(dlg.Ok.Right < dlg.Cancel.Left && dlg.Cancel.Right < dlg.Help.Left);

                // Hiding Cancel lays the row out again, with Help still to the right of OK.
                dlg.CancelButtonVisible = false;
                Application.DoEvents();
                Assert.False(dlg.Cancel.Visible);
                Assert.True(dlg.Ok.Right < dlg.Help.Left);

                // PerformClick raises HelpClicked exactly once.
                dlg.Help.PerformClick();
                Assert.Equal(1, helpClicks);
            }
        }

        [Fact]
        public void ModalDialogLocksAndOwnsTheNextDialog()
        {
            // The constructor is not public, so Activator is called with nonPublic true. The
            // assertions rely on this instance seeing the state that the dialog sets.
            var wm = (WindowManager)Activator.CreateInstance(typeof(WindowManager), true);
            bool lockedInside = false;
            IWin32Window parentInside = null;
            using (var dlg = new TestDialog())
            {
                // Checked while ShowDialog is running. Close is queued so that ShowDialog returns
                // after the handler finishes.
                dlg.Shown += (s, e) =>
                {
                    lockedInside = wm.IsDialogLocked();
                    parentInside = wm.GetDialogBoxParent();
                    dlg.BeginInvoke(new MethodInvoker(dlg.Close));
                };
                dlg.ShowDialog();
            }

            Assert.True(lockedInside);
            // The running modal dialog is the parent that the next dialog would get.
            Assert.IsType<TestDialog>(parentInside);
            // The lock is released once the modal dialog closes.
            Assert.False(wm.IsDialogLocked());
        }
    }
}
