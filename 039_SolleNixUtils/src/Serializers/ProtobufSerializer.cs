/*
 * Writes protobuf messages as their wire bytes and rebuilds them into a fresh instance of the
 * requested type.
 */
namespace SolleNix.Utils.Serializers
{
    using System;

    using Google.Protobuf;

    /// <summary>
    /// Stores protobuf messages as their wire bytes.
    /// </summary>
    public class ProtobufSerializer : ISerializer<byte[]>
    {
        public byte[] Serialize(object value)
        {
            return ((IMessage)value).ToByteArray();
        }

        public object Deserialize(byte[] data, Type type)
        {
            // The type needs a public parameterless constructor; values that are not IMessage fail
            // the casts.
            var message = (IMessage)Activator.CreateInstance(type);
            message.MergeFrom(data);
            return message;
        }
    }
}
