/*
 * Reads an embedded manifest resource into a single string. The resource is found either by its
 * full name in an assembly or by a name scoped to a type's namespace. Both overloads check their
 * arguments, throw when no stream exists, and dispose the stream and the reader.
 */
using System;
using System.IO;
using System.Reflection;

namespace Soldetix.Raldalor.IO
{
	public static class ResourceLoader
	{
		public static string LoadString(Assembly resourceAssembly, string resourceId)
		{
			if (resourceAssembly == null)
			{
				throw RaldalorAssert.ParameterIsNull("ResourceLoader.LoadString", "resourceAssembly");
			}

			if (StringCex.IsStringEmpty(resourceId))
			{
				throw RaldalorAssert.StringParameterIsNull("ResourceLoader.LoadString", "resourceId");
			}


			using (Stream strm = resourceAssembly.GetManifestResourceStream(resourceId))
			{
				if (strm == null)
				{
					// GetManifestResourceStream returns null rather than throwing when the name is
					// unknown, which is why the result is checked explicitly.
					throw ExceptionFactory.ResLoader_NoStream_Assembly(resourceId, resourceAssembly.FullName);
				}

				using (StreamReader sr = new StreamReader(strm))  // StreamReader has implicit BOM handling (UTF-8 by default)
				{
					// The whole resource is held in memory as one string.
					return sr.ReadToEnd();
				}
			}
		}

		public static string LoadString(System.Type referenceType, string resourceId)
		{
			if (referenceType == null)
			{
				throw RaldalorAssert.ParameterIsNull("ResourceLoader.LoadString", "referenceType");
			}

			if (StringCex.IsStringEmpty(resourceId))
			{
				throw RaldalorAssert.StringParameterIsNull("ResourceLoader.LoadString", "resourceId");
			}

			// This overload prefixes the id with the type's namespace. For type A.B.C and id
			// "x.txt" the lookup is "A.B.x.txt".
			using (Stream strm = referenceType.Assembly.GetManifestResourceStream(referenceType, resourceId))
			{
				if (strm == null)
				{
					throw ExceptionFactory.ResLoader_NoStream_Type(resourceId, referenceType.FullName);
				}

				using (StreamReader sr = new StreamReader(strm))  // StreamReader has implicit BOM handling (UTF-8 by default)
				{
					return sr.ReadToEnd();
				}
			}
		}
	}
}
