namespace SolleNix.Utils.Serializers
{
    using System;

    /// <summary>
    /// Turns a value into its stored form T (text or bytes) and back; the preferences mappers keep that form in
    /// their value column.
    /// </summary>
    public interface ISerializer<T>
    {
        T Serialize(object value);

        object Deserialize(T data, Type type);
    }
}
