using System;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.App;

namespace CyroRo.App {
  /// <summary>
  /// Represents the CyroRo application.
  /// </summary>
  sealed class CyroRoApp : RaldalorApp {

    /// <summary>
    /// An command line parameter indicating the application should start in safe mode.
    /// </summary>
    private const string cmdLineParamSafeMode = "safemode";

    /// <summary>
    /// An command line parameter for forcing the language.
    /// </summary>
    private const string cmdLineParamLanguage = "language";

    /// <summary>
    /// The entry point of the application.
    /// </summary>
    [STAThread]
    static public int Main(string[] commandLine) {
      return MainProc<CyroRoApp>("CyroRo Express", commandLine);
    }

    /// <summary>
    /// Disposes the managed resources.
    /// </summary>
    protected override void DisposeManaged() {
      CoreCtx.Dispose();

      base.DisposeManaged();
    }

    /// <summary>
    /// Initializes the application.
    /// </summary>
    protected override bool InitializeApp() {
      // The first stage runs before the safe mode dialog, which already uses the core language
      // settings.
      CoreCtx.InitializeS1();

      // Check if the application is running in safe mode.
      if (this.IsRunningInSafeMode()) {
        using (DlgSafeMode dlgSafeMode = new DlgSafeMode()) {
          // Any result other than Yes stops startup, including the Quit button, which returns No.
          if (dlgSafeMode.ShowDialog() != DialogResult.Yes) {
            return false;
          }
        }
      }

      // Performs the second stage initialization of CoreCtx.
      CoreCtx.InitializeS2(this.GetForcedLanguage());
      // Set after the second stage because the name is built from the loaded license.
      this.SetAppName(this.GetProductName());
      // Keeps the main window title in step with later license changes.
      EventProvider.License.LicenseChanged += new System.Action(EP_License_LicenseChanged);
      return true;
    }

    /// <summary>
    /// Handles the LicenseChanged event of the EventProvider.License.
    /// </summary>
    private void EP_License_LicenseChanged() {
      // The license can change before the main form exists; in that case there is no title to
      // update.
      if (FrameworkCtx.AppForm != null) {
        FrameworkCtx.AppForm.Text = this.GetCustomizedFormTitle();
      }
    }

    /// <summary>
    /// Gets the product name based on the license.
    /// </summary>
    private string GetProductName() {
      LicenseCenter.LicenseType licenseType = CoreCtx.License.License.LicenseType;
      // An unlicensed state is shown as Trial, so None gives "CyroRo Trial Beta".
      licenseType = licenseType == LicenseCenter.LicenseType.None
        ? LicenseCenter.LicenseType.Trial
        : licenseType;

      return "CyroRo " + licenseType.ToString() + " Beta";
    }

    /// <summary>
    /// Performs the 2nd stage of initialization of the application.
    /// </summary>
    protected override void InitializeApp(System.Windows.Forms.Form form) {
      ((CyroRo.MapleMdiForm) form).InitializeOldApp();
    }

    /// <summary>
    /// Instance the application's main form.
    /// </summary>
    protected override AppMainForm CreateMainForm() {
      CyroRoForm form = new CyroRoForm();
      form.Visible = false;
      // The title is set while the form is still hidden and before InitializeClass runs.
      form.Text = this.GetCustomizedFormTitle();
      form.InitializeClass();
      return form;
    }

    private string GetCustomizedFormTitle() {
      string title = this.GetProductName();
      // Only None gets the unregistered suffix, for example "CyroRo Trial Beta " followed by
      // App_Unregistered.
      if (CoreCtx.License.License.LicenseType == LicenseCenter.LicenseType.None) {
        title += " " + TextResx.App_Unregistered;
      }
      return title;
    }

    /// <summary>
    /// Gets the forced language from the command line. Returns default value if none.
    /// </summary>
    private string GetForcedLanguage() {
      return FrameworkCtx.AppParams.GetSwitchValue(cmdLineParamLanguage);
    }
    /// <summary>
    /// Determines whether the application is running in safe mode.
    /// </summary>
    /// <returns>true if it is, otherwise false.</returns>
    private bool IsRunningInSafeMode() {
      return FrameworkCtx.AppParams.HasSwitch(cmdLineParamSafeMode);
    }
  }
}
