/*
 * Turns each error case of the Raldalor value types, the tree code and serialization names into an
 * exception object for the caller to throw. Most cases return ApplicationException, but the
 * invalid serialization name returns ArgumentException, so handlers catching ApplicationException
 * will not see it. Messages that need details pass them to string.Format as placeholders.
 */
using System;

namespace Soldetix.Raldalor
{
    /// <summary>
    /// Central place that builds the exceptions thrown by the Raldalor types and the tree code, taking
    /// the message texts from the localized resource class so callers never hard-code text.
    /// </summary>
    internal static class ExceptionFactory
    {
        /// <summary>
        /// Thrown when ValueNative is read on a RaldalorInt that holds no value.
        /// </summary>
        internal static Exception RaldalorInt_NoNativeValue()
        {
            return new ApplicationException(ExceptionFactoryResx.RaldalorInt_NoNativeValue);
        }

        /// <summary>
        /// Thrown by RaldalorDate.ValueNative when the date holds no value;
        /// RaldalorBoolean.ValueNative uses the next method the same way.
        /// </summary>
        internal static Exception RaldalorDate_NoNativeValue()
        {
            return new ApplicationException(ExceptionFactoryResx.RaldalorDate_NoNativeValue);
        }

        internal static Exception RaldalorBoolean_NoNativeValue()
        {
            return new ApplicationException(ExceptionFactoryResx.RaldalorBoolean_NoNativeValue);
        }

        /// <summary>
        /// The InvInitializerType methods receive the full type name of an object that TypeLibrary
        /// could not convert and place it in the message.
        /// </summary>
        internal static Exception RaldalorBoolean_InvInitializerType(string typeName)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorBoolean_InvInitializerType, typeName));
        }

        internal static Exception RaldalorString_InvInitializerType(string typeName)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorString_InvInitializerType, typeName));
        }

        internal static Exception RaldalorDate_InvInitializerType(string typeName)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorDate_InvInitializerType, typeName));
        }

        internal static Exception RaldalorInt_InvInitializerType(string typeName)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorInt_InvInitializerType, typeName));
        }

        /// <summary>
        /// Used by RaldalorDate subtraction, which has no meaningful result when either side is null.
        /// </summary>
        internal static Exception RaldalorDate_OpMinus_OperandNull()
        {
            return new ApplicationException(ExceptionFactoryResx.RaldalorDate_OpMinus_OperandNull);
        }

        /// <summary>
        /// Tree keys arrive as object and are formatted with their ToString, so a key's text in the
        /// message depends on its type.
        /// </summary>
        internal static Exception RaldalorTree_MissingKey(object key)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorTree_MissingKey, key));
        }

        internal static Exception RaldalorTree_DuplicateKey(object key)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorTree_DuplicateKey, key));
        }

        internal static Exception RaldalorTree_RemoveFromDict(object key)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorTree_RemoveFromDict, key));
        }

        /// <summary>
        /// Unlike the other tree methods, this one takes no key, so its message carries no details.
        /// </summary>
        internal static Exception RaldalorTree_DeleteNodeListNull()
        {
            return new ApplicationException(ExceptionFactoryResx.RaldalorTree_DeleteNodeListNull);
        }

        internal static Exception RaldalorTree_DeleteNodeNotFound(object key)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorTree_DeleteNodeNotFound, key));
        }

        /// <summary>
        /// Receives both keys so the message can show the key's value before and after the update.
        /// </summary>
        internal static Exception RaldalorTree_KeyChangedOnUpdate(object keyBefore, object keyAfter)
        {
            return new ApplicationException(string.Format(ExceptionFactoryResx.RaldalorTree_KeyChangedOnUpdate, keyBefore, keyAfter));
        }

        /// <summary>
        /// Used by RaldalorSerializationAttribute when a name contains anything other than letters.
        /// </summary>
        internal static Exception NxSerial_InvalidSerializationName(string serializationName)
        {
            return new ArgumentException(string.Format(ExceptionFactoryResx.NxSerial_InvalidSerializationName, serializationName));
        }
    }
}
