namespace CyroRo
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class MapleNotifyResx
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal MapleNotifyResx()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					var manager = new System.Resources.ResourceManager("CyroRo.MapleNotifyResx", typeof(MapleNotifyResx).Assembly);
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

		internal static string TrayTooltipNoDatabase
		{
			get { return ResourceManager.GetString("TrayTooltipNoDatabase", resourceCulture); }
		}

		internal static string TrayTooltipRunningLongHead
		{
			get { return ResourceManager.GetString("TrayTooltipRunningLongHead", resourceCulture); }
		}

		internal static string TrayTooltipRunningLongTail
		{
			get { return ResourceManager.GetString("TrayTooltipRunningLongTail", resourceCulture); }
		}

		internal static string TrayTooltipStopped
		{
			get { return ResourceManager.GetString("TrayTooltipStopped", resourceCulture); }
		}
	}
}
