namespace CyroRo.App.Adapters
{
  partial class TaskTreeView
  {
    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskTreeView));
			this.taskImages = new System.Windows.Forms.ImageList(this.components);
			this.rootNodeText = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.SuspendLayout();
			// 
			// taskImages
			// 
			this.taskImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("taskImages.ImageStream")));
			this.taskImages.TransparentColor = System.Drawing.Color.Transparent;
			this.taskImages.Images.SetKeyName(0, "task_folder_closed.png");
			this.taskImages.Images.SetKeyName(1, "task_folder_open.png");
			this.taskImages.Images.SetKeyName(2, "task_active.png");
			this.taskImages.Images.SetKeyName(3, "task_non_active.png");
			this.taskImages.Images.SetKeyName(4, "task_pinned_1_run.png");
			this.taskImages.Images.SetKeyName(5, "task_pinned_0_run.png");
			// 
			// rootNodeText
			// 
			resources.ApplyResources(this.rootNodeText, "rootNodeText");
			// 
			// TaskTreeView
			// 
			this.LineColor = System.Drawing.Color.Black;
			this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ImageList taskImages;
    private Soldetix.Raldalor.Framework.Components.TextTranslator rootNodeText;
  }
}
