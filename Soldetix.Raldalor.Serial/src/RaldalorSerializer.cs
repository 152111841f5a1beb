/*
 * Turns an object into a flat text of "name" : value pairs and fills an existing object back from
 * such text, using reflection over the members that TypeAnalyser finds. Serialize walks the
 * analysed members in their cached order and reads each value through its field or property. It
 * hands single values to TypeSerializer and arrays to it one element at a time, joining items with
 * ", ". Deserialize goes the other way: Tokenizer groups the text into value lists per name,
 * TypeDeserializer converts each list to the member's declared type, and the result is assigned by
 * reflection. All three helpers are created once per instance, so the per-type member cache lasts
 * as long as the serializer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Soldetix.Raldalor.Serial
{
    public sealed class RaldalorSerializer : IRaldalorSerializer
    {
        TypeAnalyser typeAnalyser;
        TypeSerializer typeSerializer;
        TypeDeserializer typeDeserializer;

        public RaldalorSerializer()
        {
            typeAnalyser = new TypeAnalyser();
            typeSerializer = new TypeSerializer();
            typeDeserializer = new TypeDeserializer();
        }

        public string Serialize(object sourceObject)
        {
            StringBuilder serializationString = new StringBuilder();
            SerializeObject(serializationString, sourceObject);
            return serializationString.ToString();
        }

        private void SerializeObject(StringBuilder serializationString, object sourceObject)
        {
            // A null root becomes the bare word null; a non-null object gets no surrounding
            // braces, so an object without marked members yields an empty string.
            if (sourceObject == null) {
                serializationString.Append("null");
                return;
            }

            ReadOnlyCollection<TypeAnalyser.ParsedMemberInfo> parsedMembers
                = typeAnalyser.GetParsedMembers(sourceObject.GetType());

            for (int i = 0; i < parsedMembers.Count; i++) {
                if (i > 0) {
                    serializationString.Append(',');
                    serializationString.Append(' ');
                }
                // Placeholder {1} is the quote and {2} the colon, so a member named Id produces
                // "Id" : followed by a space, and the value is appended right after it.
                serializationString.AppendFormat("{1}{0}{1} {2} ", parsedMembers[i].SerializationName,
                                                 '"', ':');
                SerializeMember(serializationString, parsedMembers[i].MemberType, GetMemberValue(sourceObject, parsedMembers[i]));
            }
        }

        private void SerializeMember(StringBuilder serializationString, Type objectType, object objectValue)
        {
            // The member's declared type decides this, so an array held in a member declared as
            // object goes to TypeSerializer whole.
            if (objectType.IsArray) {
                SerializeMemberArray(serializationString, objectValue);
            }
            else {
                serializationString.Append(typeSerializer.Serialize(objectValue));
            }
        }

        private void SerializeMemberArray(StringBuilder serializationString, object objectValue)
        {
            if (objectValue == null) {
                serializationString.Append("null");
                return;
            }

            // Two elements written as 1 and 2 give [1, 2]; an empty array gives [].
            serializationString.Append('[');
            Array arrayValue = (Array)objectValue;
            for (int i = 0; i < arrayValue.Length; i++) {
                if (i > 0) {
                    serializationString.Append(',');
                    serializationString.Append(' ');
                }
                serializationString.Append(typeSerializer.Serialize(arrayValue.GetValue(i)));
            }
            serializationString.Append(']');
        }

        private object GetMemberValue(object sourceObject, TypeAnalyser.ParsedMemberInfo parsedMemberInfo)
        {
            if (parsedMemberInfo.FieldInfo != null) {
                return parsedMemberInfo.FieldInfo.GetValue(sourceObject);
            }
            if (parsedMemberInfo.PropertyInfo != null) {
                return parsedMemberInfo.PropertyInfo.GetValue(sourceObject, null);
            }
            return null;
        }

        public void Deserialize(object targetObject, string serializationString)
        {
            if (targetObject == null) {
                throw RaldalorAssert.ParameterIsNull("RaldalorSerializer.Deserialize", "targetObject");
            }

            Tokenizer.PropertyDictionary extractedProperties = new Tokenizer.PropertyDictionary();
            Tokenizer.ExtractProperties(extractedProperties, serializationString);

            ReadOnlyCollection<TypeAnalyser.ParsedMemberInfo> parsedMembers
                = typeAnalyser.GetParsedMembers(targetObject.GetType());
            // Names in the text that the type lacks are ignored, and members absent from the text
            // keep their current values; members already assigned stay assigned if a later member
            // fails.
            foreach (TypeAnalyser.ParsedMemberInfo parsedMemberInfo in parsedMembers)
            {
                if (extractedProperties.ContainsKey(parsedMemberInfo.SerializationName)) {
                    Tokenizer.PropertyString[] propertyValues
                        = extractedProperties[parsedMemberInfo.SerializationName];
                    object objectValue = typeDeserializer.Deserialize(
                        parsedMemberInfo.SerializationName, propertyValues, parsedMemberInfo.MemberType);

                    if (parsedMemberInfo.PropertyInfo != null) {
                        parsedMemberInfo.PropertyInfo.SetValue(targetObject, objectValue, null);
                    }
                    else if (parsedMemberInfo.FieldInfo != null) {
                        parsedMemberInfo.FieldInfo.SetValue(targetObject, objectValue);
                    }
                }
            }
        }
    }
}
