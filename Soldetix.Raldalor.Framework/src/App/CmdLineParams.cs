#region Using Directives

using System;

#endregion

namespace Soldetix.Raldalor.Framework.App {
	public sealed class CmdLineParams {
		private String[] commandLine;

		internal CmdLineParams(String[] commandLine) {
			this.commandLine = commandLine;
		}

        /// <summary>
        /// Checks if a given switch is on the command line.
        /// </summary>
        /// <param name="switchName">Switch name with capital letters converted to lower ones (Raldalor framework convention)</param>
        public Boolean HasSwitch(String switchName) {
			// Matching ignores case. Only the bare form "/name" counts; "/name:value" does not.
			String switchAdjusted = "/" + switchName.ToLower();
			foreach (String arg in commandLine) {
				if (arg.ToLower() == switchAdjusted) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a switch value, if exists.
		/// </summary>
		/// <param name="switchName">Switch name with capital letters converted to lower ones (Raldalor framework convention)</param>
		public String GetSwitchValue(String switchName) {
			String switchAdjusted = "/" + switchName.ToLower() + ":";
			foreach (String arg in commandLine) {
				if (arg.ToLower().StartsWith(switchAdjusted)) {
					// The 2 skips the leading slash and the colon. The returned value keeps
					// its case, so "/Out:C:\A" with "out" gives "C:\A".
					return (arg.Substring(2 + switchName.Length));
				}
			}
			// Null means the switch is absent. "/name:" with nothing after it gives an empty
			// string.
			return null;
		}
	}
}
