namespace CyroRo
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class ApplicationResx
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal ApplicationResx()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					var manager = new System.Resources.ResourceManager("CyroRo.ApplicationResx", typeof(ApplicationResx).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string CannotSaveExportFile
		{
			get { return ResourceManager.GetString("CannotSaveExportFile", resourceCulture); }
		}

		internal static string ConfigurationSaveFailed
		{
			get { return ResourceManager.GetString("ConfigurationSaveFailed", resourceCulture); }
		}

		internal static string DbOpenWarnRunningTask
		{
			get { return ResourceManager.GetString("DbOpenWarnRunningTask", resourceCulture); }
		}

		internal static string NewVersionCheckFailed
		{
			get { return ResourceManager.GetString("NewVersionCheckFailed", resourceCulture); }
		}
	}
}
