#region Using Directives

using System;
#endregion

namespace Soldetix.Raldalor.Framework {
	internal static class ExceptionFactory {
		/// <summary>
		/// The factories return the exception rather than throw it, so the caller writes the throw
		/// itself.
		/// </summary>
		internal static Exception InfoDialog_ButtonsAdded(String procedure_name) {
#pragma warning disable 612,618
            return new ApplicationException(String.Format(ExceptionFactoryResx.InfoDialog_ButtonsAdded, procedure_name));
#pragma warning restore 612,618
        }
		internal static Exception InfoDialog_HelpAdded(String procedure_name) {
#pragma warning disable 612,618
            return new ApplicationException(String.Format(ExceptionFactoryResx.InfoDialog_HelpAdded, procedure_name));
#pragma warning restore 612,618
        }
		internal static Exception InfoDialog_NoInformation(String procedure_name) {
#pragma warning disable 612,618
            return new ApplicationException(String.Format(ExceptionFactoryResx.InfoDialog_NoInformation, procedure_name));
#pragma warning restore 612,618
        }
		internal static Exception InfoDialog_NoButtons(String procedure_name) {
#pragma warning disable 612,618
            return new ApplicationException(String.Format(ExceptionFactoryResx.InfoDialog_NoButtons, procedure_name));
#pragma warning restore 612,618
        }
	}
}
