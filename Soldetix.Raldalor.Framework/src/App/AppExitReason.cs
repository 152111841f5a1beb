/*
 * Why the application ended; only the first reason reported is kept, and GeneralException gives
 * exit code 1.
 */
#region Using Directives

using System.Windows.Forms;

using static Soldetix.Raldalor.Win32Ex.Wrapper;
using Soldetix.Raldalor.Framework.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.App {
	public enum AppExitReason {
		Unknown,
		UserAction,
		SessionLogoff,
		GeneralException
	}
}
