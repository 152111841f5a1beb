using System;

namespace Soldetix.Raldalor
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class ExceptionFactoryResx
	{
		static global::System.Resources.ResourceManager resourceMan;

		static global::System.Globalization.CultureInfo resourceCulture;

		internal ExceptionFactoryResx() { }

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Soldetix.Raldalor.ExceptionFactoryResx", typeof(ExceptionFactoryResx).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string AssemblyExtenstion_MultipleAttributesFound
		{
			get
			{
				return ResourceManager.GetString("AssemblyExtenstion_MultipleAttributesFound", resourceCulture);
			}
		}

		internal static string Factory_NoContructor
		{
			get
			{
				return ResourceManager.GetString("Factory_NoContructor", resourceCulture);
			}
		}

		internal static string RaldalorCast_InvalidType
		{
			get
			{
				return ResourceManager.GetString("RaldalorCast_InvalidType", resourceCulture);
			}
		}

		internal static string RaldalorCast_ObjNull
		{
			get
			{
				return ResourceManager.GetString("RaldalorCast_ObjNull", resourceCulture);
			}
		}

		internal static string RaldalorErr_ErrorCodeInOtherClass
		{
			get
			{
				return ResourceManager.GetString("RaldalorErr_ErrorCodeInOtherClass", resourceCulture);
			}
		}

		internal static string RaldalorErr_ErrorHasNoCode
		{
			get
			{
				return ResourceManager.GetString("RaldalorErr_ErrorHasNoCode", resourceCulture);
			}
		}

		internal static string ResLoader_NoStream_Assembly
		{
			get
			{
				return ResourceManager.GetString("ResLoader_NoStream_Assembly", resourceCulture);
			}
		}

		internal static string ResLoader_NoStream_Type
		{
			get
			{
				return ResourceManager.GetString("ResLoader_NoStream_Type", resourceCulture);
			}
		}
	}



	internal static class ExceptionFactory
	{
		internal static Exception ResLoader_NoStream_Assembly(string resourceId, string assemblyName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.ResLoader_NoStream_Assembly, resourceId, assemblyName));
		}

		internal static Exception ResLoader_NoStream_Type(string resourceId, string typeName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.ResLoader_NoStream_Type, resourceId, typeName));
		}

		internal static System.Exception RaldalorErr_ErrorHasNoCode(string requestedClassName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.RaldalorErr_ErrorHasNoCode, requestedClassName));
		}

		internal static System.Exception RaldalorErr_ErrorCodeInOtherClass(string requestedClassName, string actualClassName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.RaldalorErr_ErrorCodeInOtherClass, requestedClassName, actualClassName));
		}

		internal static System.Exception Assembly_MultipleAttributesFound(string attributeTypeName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.AssemblyExtenstion_MultipleAttributesFound, attributeTypeName));
		}

		internal static System.Exception RaldalorCast_ObjNull(string typeName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCast_ObjNull, typeName));
		}

		internal static System.Exception RaldalorCast_InvalidType(string typeName, string actualTypeName)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCast_InvalidType, typeName, actualTypeName));
		}

		internal static Exception Factory_NoContructor(string typeName, TypeFactory.ConstructorVisibility constructorVisibility)
		{
			return new System.ApplicationException(String.Format(ExceptionFactoryResx.Factory_NoContructor, typeName, constructorVisibility));
		}
	}
}
