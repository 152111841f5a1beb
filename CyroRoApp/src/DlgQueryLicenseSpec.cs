/*
 * Configures an OpenFileSpec with the default extension "lic" plus settings from its resources,
 * both applied in InitializeComponent.
 */
namespace CyroRo.App {
  // This notation is needed for OpenFileSpec to be added in the designer
  public class DlgQueryLicenseSpec : Soldetix.Raldalor.Framework.Components.OpenFileSpec {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Kod generowany przez Projektanta składników

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgQueryLicenseSpec));
      this.DefaultExt = "lic";
      resources.ApplyResources(this, "$this");
    }

    #endregion

    public DlgQueryLicenseSpec() {
      InitializeComponent();
    }

    /// <summary>
    /// Adds itself to the given container before initializing, so the container disposes it with
    /// its other components.
    /// </summary>
    public DlgQueryLicenseSpec(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);

      InitializeComponent();
    }
  }
}
