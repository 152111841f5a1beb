/*
 * Reads at most one custom attribute of a given type from an assembly. It returns null when there
 * is none and the attribute when there is exactly one.
 */
using System.Reflection;

namespace Soldetix.Raldalor
{
	public static class AssemblyCex
	{
		public static TAttr GetSingleAttribute<TAttr>(this Assembly assembly, bool inherit) where TAttr : System.Attribute
		{
			if (assembly == null)
			{
				throw RaldalorAssert.ParameterIsNull("AssemblyCex.GetSingleAttribute", "assembly");
			}

			var attrs = assembly.GetCustomAttributes(typeof(TAttr), inherit);
			// More than one match is an error rather than a silent choice of the first.
			if (attrs.Length > 1)
			{
				throw ExceptionFactory.Assembly_MultipleAttributesFound(typeof(TAttr).FullName);
			}

			if (attrs.Length != 1)
			{
				return null;
			}

			return (TAttr)attrs[0];
		}
	}
}
