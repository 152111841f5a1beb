using System.Windows.Forms;

using Soldetix.Raldalor.Framework;
using static Soldetix.Raldalor.LicenseCenter;

namespace CyroRo.App {
  /// <summary>
  /// Represents the CyroRo's main form.
  /// </summary>
  sealed class CyroRoForm : MapleMdiForm {
		
    protected override void CmdAbout() {
      using (DlgAbout dlgAbout = new DlgAbout()) {
        DialogBoxCenter.CenteredDialog(dlgAbout, this);
      }
    }

		protected override void CmdLicense() {
      bool licenseChanged = false;

			// Show the dialog.
      using (DlgLicense dlgLicense = new DlgLicense()) {
        dlgLicense.ShowDialog(this);
        // The flag is read before the dialog is disposed.
        licenseChanged = dlgLicense.LicenseChanged;
      }

      // The change is announced only after the dialog has been closed and disposed, and only when
      // it reports a change.
      if (licenseChanged) {
        // Update and reload the License instance.
        EventProvider.License.Rs_LicenseChanged();
      }
		}
	}
}
