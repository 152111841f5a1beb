/*
 * Collects, per type, the public instance fields and then the public instance properties that
 * carry exactly one RaldalorSerializationAttribute, and pairs each with the attribute's Name. The
 * list is built on the first request and kept read-only in a dictionary, so later calls for the
 * same type cost one lookup. Its order, fields first and each group as reflection returns it, is
 * the order in which RaldalorSerializer writes members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Soldetix.Raldalor.Serial
{
    /// <summary>
    /// Finds the members marked with RaldalorSerializationAttribute and caches them per type; the cache
    /// is not locked, so concurrent use of one instance needs outside locking.
    /// </summary>
    internal sealed class TypeAnalyser
    {
        private Dictionary<Type, ReadOnlyCollection<ParsedMemberInfo>> parsedTypesCache;

        internal ReadOnlyCollection<ParsedMemberInfo> GetParsedMembers(Type type)
        {
            if (type == null) {
                throw RaldalorAssert.ParameterIsNull("TypeAnalyser.GetParsedMembers", "type");
            }

            EnsureParsedType(type);
            // EnsureParsedType has just added or found the key, so this indexer cannot miss.
            return parsedTypesCache[type];
        }

        #region Parsed Member Info
        internal class ParsedMemberInfo
        {
            private FieldInfo fieldInfo;
            private PropertyInfo propertyInfo;
            private string serializationName;

            internal FieldInfo FieldInfo { get { return fieldInfo; } }
            internal PropertyInfo PropertyInfo { get { return propertyInfo; } }
            internal string SerializationName { get { return serializationName; } }

            /// <summary>
            /// The constructors set exactly one of fieldInfo and propertyInfo, so a null field
            /// means the member is a property.
            /// </summary>
            internal Type MemberType { get {
                if (fieldInfo == null) {
                    return propertyInfo.PropertyType;
                }
                else {
                    return fieldInfo.FieldType;
                }
            } }

            internal ParsedMemberInfo(FieldInfo field, RaldalorSerializationAttribute attr) {
                fieldInfo = field;
                propertyInfo = null;
                // The attribute's Name becomes the key used in the text, both when writing and
                // when reading.
                serializationName = attr.Name;
            }

            internal ParsedMemberInfo(PropertyInfo property, RaldalorSerializationAttribute attr) {
                fieldInfo = null;
                propertyInfo = property;
                serializationName = attr.Name;
            }
        }
        #endregion

        private void EnsureParsedType(Type type)
        {
            if (parsedTypesCache == null) {
                parsedTypesCache = new Dictionary<Type, ReadOnlyCollection<ParsedMemberInfo>>();
            }
            if (parsedTypesCache.ContainsKey(type)) {
                return;
            }

            List<ParsedMemberInfo> parsedMembers = new List<ParsedMemberInfo>();

            // Search all public fields for Raldalor attributes, they are not allowed to have more than one
            foreach (FieldInfo fieldInfo in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                // Passing false for inherit looks only at attributes on this member's declaration.
                object[] attributes = fieldInfo.GetCustomAttributes(typeof(RaldalorSerializationAttribute), false);
                if (attributes.Length > 1) {
                    throw ExceptionFactory.TypeAnalyser_MultipleSerializationAttributesOnField("TypeAnalyser.EnsureParsedType", fieldInfo.Name);
                }
                if (attributes.Length == 1) {
                    parsedMembers.Add(new ParsedMemberInfo(fieldInfo, (RaldalorSerializationAttribute)attributes[0]));
                }
            }

            // Search all public properties for Raldalor attributes, they are not allowed to have more than one
            foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                object[] attributes = propertyInfo.GetCustomAttributes(typeof(RaldalorSerializationAttribute), false);
                if (attributes.Length > 1) {
                    throw ExceptionFactory.TypeAnalyser_MultipleSerializationAttributesOnProperty("TypeAnalyser.EnsureParsedType", propertyInfo.Name);
                }
                if (attributes.Length == 1) {
                    parsedMembers.Add(new ParsedMemberInfo(propertyInfo, (RaldalorSerializationAttribute)attributes[0]));
                }
            }

            // If analysis threw for a type, nothing was cached, so every later request analyses
            // that type again and throws the same exception.
            parsedTypesCache.Add(type, parsedMembers.AsReadOnly());
        }
    }
}
