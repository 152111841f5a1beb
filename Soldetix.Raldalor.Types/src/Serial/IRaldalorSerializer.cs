#region ns
using System;
#endregion

namespace Soldetix.Raldalor.Serial
{
    /// <summary>
    /// An abstract serialization interface for configuration data persistance.
    /// </summary>
    public interface IRaldalorSerializer
    {
        /// <summary>
        /// Serializes and object to a serialization string representation.
        /// </summary>
        /// <param name="sourceObject">Object to serialize.</param>
        /// <returns>A serialized string representation.</returns>
        string Serialize(object sourceObject);

        /// <summary>
        /// Deserializes an object from a serialization string.
        /// </summary>
        /// <param name="targetObject">A deserialization target instance.</param>
        /// <param name="serializationString">A serialized string representation.</param>
        void Deserialize(object targetObject, string serializationString);
    }
}
