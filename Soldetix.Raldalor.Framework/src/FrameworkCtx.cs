/*
 * Process-wide static state for the framework. RaldalorApp.MainProc sets the app, name, parameters
 * and window manager, and the main form clears AppForm when it is disposed. The setters are
 * internal, so only this assembly changes them.
 */
#region Using Directives

using System;
using System.Reflection;

using static Soldetix.Raldalor.Win32Ex.Wrapper;
using Soldetix.Raldalor.Framework.App;
#endregion

namespace Soldetix.Raldalor.Framework {
	public static class FrameworkCtx {
		private static Version appVersion = null;
		private static String appName = null;

		public static CmdLineParams AppParams { get; internal set; }

		public static WindowManager WndManager { get; internal set; }

		public static AppMainForm AppForm { get; internal set; }

		public static RaldalorApp AppCore { get; internal set; }

		public static event Action<String> AppNameChanged;

		public static Version AppVersion {
			get {
				if (appVersion == null) {
					// Read once and cached; an entry assembly with no version yields 0.0.
					appVersion = Assembly.GetEntryAssembly().GetName().Version;
					if (appVersion == null) {
						appVersion = new Version();
					}
				}
				return appVersion;
			}
		}

		public static String AppName {
			get {
				return appName;
			}
			internal set {
				// AppNameChanged fires only when the name really changes, and it receives the new
				// name.
				if (appName != value) {
					appName = value;
					if (AppNameChanged != null) {
						AppNameChanged(appName);
					}
				}
			}
		}

		/// <summary>
		/// Both overloads skip the delegate when no WindowManager is set; this one then returns
		/// default(T).
		/// </summary>
		internal static T WindowManagerExec<T>(Func<WindowManager, T> proc) {
			if (WndManager == null) {
				return default(T);
			}
			return proc(WndManager);
		}

		internal static void WindowManagerExec(Action<WindowManager> proc) {
			if (WndManager != null) {
				proc(WndManager);
			}
		}
	}
}
