/*
 * Builds, without throwing, the exceptions that the serializer and its analysers raise. Each
 * message comes from the ExceptionFactoryResx resources and is filled with the caller's arguments
 * through string.Format. Callers write "throw ExceptionFactory.X(...)", so the stack trace starts
 * where they throw. Every method returns an ApplicationException except
 * RaldalorError_InvalidOnSuccessOrCancel, which returns a NotImplementedException, so a handler
 * that catches ApplicationException misses that one.
 */
using System;
using System.Resources;

namespace Soldetix.Raldalor.Serial
{
    internal static class ExceptionFactory
    {
        /// <summary>
        /// The procedure name and the member name fill placeholders {0} and {1} of the resource
        /// text; a higher placeholder in that text would make string.Format throw FormatException
        /// instead of building the exception.
        /// </summary>
        internal static Exception TypeAnalyser_MultipleSerializationAttributesOnField(string procedureName, string fieldName)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.TypeAnalyser_MultipleSerializationAttributesOnField, procedureName, fieldName));
        }

        internal static Exception TypeAnalyser_MultipleSerializationAttributesOnProperty(string procedureName, string propertyName)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.TypeAnalyser_MultipleSerializationAttributesOnProperty, procedureName, propertyName));
        }

        internal static Exception NxSerial_UnknownTypeForSerialization(string typeName)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_UnknownTypeForSerialization, typeName));
        }

        internal static Exception NxSerial_NoTransitionForState(int currentState)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_NoTransitionForState, currentState));
        }

        internal static Exception NxSerial_NoTransition(int currentState, string contextInfo)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_NoTransition, currentState, contextInfo));
        }

        /// <summary>
        /// The resource text is used as it stands, with no formatting, so braces in it need no
        /// escaping.
        /// </summary>
        internal static Exception NxSerial_NoTokenProvided()
        {
            return new ApplicationException(ExceptionFactoryResx.NxSerial_NoTokenProvided);
        }

        internal static Exception NxSerial_Deserial_SimpleValueExpected(string propertyName)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_Deserial_SimpleValueExpected, propertyName));
        }

        /// <summary>
        /// The caught exception becomes InnerException, which keeps the parse or conversion failure
        /// that caused this one.
        /// </summary>
        internal static Exception NxSerial_Deserial_Failed(string propertyName, string propertyType, Exception innerEx)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_Deserial_Failed, propertyName, propertyType), innerEx);
        }

        internal static Exception NxSerial_Deserial_UnknownType(string propertyName, string propertyType)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_Deserial_UnknownType, propertyName, propertyType));
        }

        /// <summary>
        /// TypeDeserializer raises this when a quoted value targets a type other than string or
        /// RaldalorString; the member name and the type name both go into the message.
        /// </summary>
        internal static Exception NxSerial_Deserial_QuotedNonString(string propertyName, string propertyType)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_Deserial_QuotedNonString, propertyName, propertyType));
        }

        internal static Exception NxSerial_Deserial_UnquotedString(string propertyName)
        {
            return new ApplicationException(
                string.Format(ExceptionFactoryResx.NxSerial_Deserial_UnquotedString, propertyName));
        }

        internal static Exception RaldalorError_InvalidOnSuccessOrCancel()
        {
            return new NotImplementedException(ExceptionFactoryResx.RaldalorError_InvalidOnSuccessOrCancel);
        }
    }
}
