/*
 * Builds IRaldalorErr error values whose message is formatted once, at creation, from a format
 * string and its parameters. A null result, exposed as NoError, means success. There are two
 * forms: a plain error with no code, and an error carrying a value-type code whose type and value
 * can be queried and read back. The Mk overloads choose the form and may attach an inner
 * exception, passing null when none is given.
 */
using System;

namespace Soldetix.Raldalor
{
	public static class RaldalorErr
	{
		/// <summary>
		/// A null IRaldalorErr means success, so callers compare results against this field.
		/// </summary>
		public static readonly IRaldalorErr NoError = null;


		class RaldalorErrInternal : IRaldalorErr
		{
			public Exception InnerException { get; private set; }
			public object[] ErrorParameters { get; private set; }
			public string ErrorMessage { get; private set; }


			internal RaldalorErrInternal(Exception innerEx, string errorMsgFormatter, object[] errorParams)
			{
				InnerException = innerEx;
				ErrorParameters = errorParams;
				// String.Format runs in the constructor, so a malformed formatter throws
				// FormatException when the error is created. For example, "{0} failed" with "Load"
				// gives "Load failed".
				ErrorMessage = String.Format(errorMsgFormatter, errorParams);
			}


			/// <summary>
			/// A plain error carries no code, so every code query returns false and reading a code
			/// throws.
			/// </summary>
			bool IRaldalorErr.IsErrorCode<ReqType>()
			{
				return false;
			}

			bool IRaldalorErr.IsErrorCode<ReqType>(ReqType code)
			{
				return false;
			}

			ReqType IRaldalorErr.GetErrorCode<ReqType>()
			{
				throw ExceptionFactory.RaldalorErr_ErrorHasNoCode(typeof(ReqType).FullName);
			}
		}


		class RaldalorErrInternal<ErrorClass> : IRaldalorErr where ErrorClass : struct
		{
			public Exception InnerException { get; private set; }
			public object[] ErrorParameters { get; private set; }
			public string ErrorMessage { get; private set; }


			ErrorClass errorCode;

			internal RaldalorErrInternal(ErrorClass errorCode, Exception innerEx, string errorMsgFormatter, object[] errorParams)
			{
				this.errorCode = errorCode;
				InnerException = innerEx;
				ErrorParameters = errorParams;
				ErrorMessage = String.Format(errorMsgFormatter, errorParams);
			}


			bool IRaldalorErr.IsErrorCode<ReqType>()
			{
				// Types must match exactly. A code stored as one enum type does not match a query
				// for its underlying integer type.
				return (typeof(ReqType) == typeof(ErrorClass));
			}

			bool IRaldalorErr.IsErrorCode<ReqType>(ReqType code)
			{
				// Comparing against a code of another type gives false rather than throwing.
				return errorCode.Equals(code);
			}

			ReqType IRaldalorErr.GetErrorCode<ReqType>()
			{
				if (typeof(ErrorClass) != typeof(ReqType))
				{
					throw ExceptionFactory.RaldalorErr_ErrorCodeInOtherClass(typeof(ReqType).FullName, typeof(ErrorClass).FullName);
				}

				// Casting through object lets the generic value come back as ReqType. The type
				// check above ensures that the unboxing succeeds.
				return (ReqType)(object)errorCode;
			}
		}



		public static IRaldalorErr Mk(string errorMsgFormatter, params object[] errorParams)
		{
			return new RaldalorErrInternal(null, errorMsgFormatter, errorParams);
		}

		public static IRaldalorErr Mk(Exception innerEx, string errorMsgFormatter, params object[] errorParams)
		{
			return new RaldalorErrInternal(innerEx, errorMsgFormatter, errorParams);
		}

		public static IRaldalorErr Mk<ErrorClass>(ErrorClass errorCode, string errorMsgFormatter, params object[] errorParams) where ErrorClass : struct
		{
			return new RaldalorErrInternal<ErrorClass>(errorCode, null, errorMsgFormatter, errorParams);
		}

		public static IRaldalorErr Mk<ErrorClass>(ErrorClass errorCode, Exception innerEx, string errorMsgFormatter, params object[] errorParams) where ErrorClass : struct
		{
			return new RaldalorErrInternal<ErrorClass>(errorCode, innerEx, errorMsgFormatter, errorParams);
		}
	}
}
