using System;
using System.IO;

namespace Soldetix.Raldalor
{
	/// <summary>
	/// Detects at runtime whether the System.Core assembly of .NET 3.5 can be loaded.
	/// </summary>
	public static class FrameworkChecker
	{
		public class NoFrameworkException : Exception
		{
			public NoFrameworkException(Exception innerEx) : base("Microsoft .NET Framework 3.5 has not been installed.", innerEx) { }
		}


		public static void CheckPresenceOf35()
		{
			try
			{
				// Check for .NET Framework 3.5 using LINQ extensions.
				// Cannot check via assembly reference 'System.Core' because it prevents the host being loaded for the reason of the 'missing' .NET Framework 3.5.
				// Partially workaround: Throw an exception by using a type that is only valid with the .NET Framework extension (located inside the System.Core assembly).
				ExecuteActionOnDelegate();
			}
			catch (FileNotFoundException ex)
			{
				// Only a missing System.Core becomes NoFrameworkException; any other missing file
				// is rethrown with its original stack.
				if (ex.FileName.StartsWith("System.Core"))
				{
					throw new NoFrameworkException(ex);
				}

				throw;
			}
		}

		/// <summary>
		/// The prototype was: "Func&lt;int, int, int&gt; f = (x, y) => { return x + y; };"
		/// The declaration above is not portable because it has a HIGH defined compiled assembly REFERENCE, but a language feature that is only valid in .NET Framework 3.5.
		/// 
		/// Workaround is splitting the declaration from its definition. "Func&lt;int, int, int&gt;" based delegates were transformed to the .NET 2.0 "System.Action".
		/// Declaration (without reference that is .NET Framework version dependent) ... System.Action ~= void { }
		/// Definition (with target framework specific terms) ............................ { return; }
		/// </summary>
		private static void ExecuteActionOnDelegate()
		{
			System.Action f = () => { return; };
			f.Invoke();
		}
	}
}
