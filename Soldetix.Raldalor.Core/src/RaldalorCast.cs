/*
 * Casts with descriptive exceptions: a null object and an incompatible object both throw, naming
 * the target type.
 */
namespace Soldetix.Raldalor
{
	public static class RaldalorCast
	{
		public static T Cast<T>(object obj)
		{
			if (obj == null)
			{
				throw ExceptionFactory.RaldalorCast_ObjNull(typeof(T).FullName);
			}

			// The is test also accepts subclasses and interface implementations.
			if (!(obj is T))
			{
				throw ExceptionFactory.RaldalorCast_InvalidType(typeof(T).FullName, obj.GetType().FullName);
			}

			return (T)obj;
		}
	}
}
