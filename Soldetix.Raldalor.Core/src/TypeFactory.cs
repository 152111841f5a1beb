/*
 * Creates objects through their parameterless instance constructor, limited by constructor
 * visibility. The untyped MakeInstance maps the visibility to binding flags, finds the constructor
 * by reflection and invokes it. The generic variant passes typeof(TClass) and checks the result
 * with RaldalorCast.
 */
using System.Reflection;

namespace Soldetix.Raldalor
{
	public static class TypeFactory
	{
		public static object MakeInstance(System.Type instanceType, TypeFactory.ConstructorVisibility constructorVisibility)
		{
			if (instanceType == null)
			{
				throw RaldalorAssert.ParameterIsNull("TypeFactory.MakeInstance", "instanceType");
			}

			BindingFlags bindingVisibility;
			switch (constructorVisibility)
			{
				// Any combines both flags, so private and protected constructors are found as well
				// as public ones.
				case ConstructorVisibility.Any: bindingVisibility = BindingFlags.Public | BindingFlags.NonPublic; break;
				case ConstructorVisibility.NonPublic: bindingVisibility = BindingFlags.NonPublic; break;
				case ConstructorVisibility.Public: bindingVisibility = BindingFlags.Public; break;
				default: throw RaldalorAssert.MissingCaseInSwitch<TypeFactory.ConstructorVisibility>("TypeFactory.MakeInstance", constructorVisibility);
			}
			
			// EmptyTypes restricts the lookup to constructors without parameters, and Instance
			// excludes the static type initializer.
			var noParamConstructor = instanceType.GetConstructor(BindingFlags.Instance | bindingVisibility, null, System.Type.EmptyTypes, null);
			if (noParamConstructor == null)
			{
				// This is reached when the type has only parameterized constructors, or has none
				// with the requested visibility.
				throw ExceptionFactory.Factory_NoContructor(instanceType.FullName, constructorVisibility);
			}

			// An exception thrown inside the constructor reaches the caller wrapped in
			// TargetInvocationException.
			return noParamConstructor.Invoke(null);
		}

		/// <summary>
		/// Typed variant: the created object is checked by RaldalorCast, so a null or mismatching
		/// result throws instead of returning default.
		/// </summary>
		public static TClass MakeInstance<TClass>(TypeFactory.ConstructorVisibility constructorVisibility)
		{
			return RaldalorCast.Cast<TClass>(TypeFactory.MakeInstance(typeof(TClass), constructorVisibility));
		}


		public enum ConstructorVisibility
		{
			Any,
			Public,
			NonPublic,
		}
	}
}
