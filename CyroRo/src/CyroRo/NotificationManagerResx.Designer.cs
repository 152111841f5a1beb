namespace CyroRo
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class NotificationManagerResx
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal NotificationManagerResx()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					var manager = new System.Resources.ResourceManager("CyroRo.NotificationManagerResx", typeof(NotificationManagerResx).Assembly);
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

		internal static string DurationHours
		{
			get { return ResourceManager.GetString("DurationHours", resourceCulture); }
		}

		internal static string DurationNoHours
		{
			get { return ResourceManager.GetString("DurationNoHours", resourceCulture); }
		}

		internal static string EveryMin
		{
			get { return ResourceManager.GetString("EveryMin", resourceCulture); }
		}

		internal static string Title
		{
			get { return ResourceManager.GetString("Title", resourceCulture); }
		}

		internal static string TooLate
		{
			get { return ResourceManager.GetString("TooLate", resourceCulture); }
		}

		internal static string TooLong
		{
			get { return ResourceManager.GetString("TooLong", resourceCulture); }
		}
	}
}
