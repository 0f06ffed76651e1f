namespace Sollenix.Service.Models.Models.SerializableMessages;

using System;
using Google.Protobuf;
using System.IO;
using Sollenix.Service.DomainModels;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base.Files;
using Constants = Sollenix.Service.Models.Constants.SerializableMessage;
using Newtonsoft.Json;
using JsonConvert = Newtonsoft.Json.JsonConvert;

/// <summary>
/// Used to store Protobuf messages as serializable object
/// </summary>
/// <typeparam name="TMessage">Type of Protobuf message</typeparam>
public sealed class SerializableMessage<TMessage> where TMessage : IMessage<TMessage>, ISchemaVersioned, new()
{
    #region Static fields and constants

    /// <summary>
    /// One parser per closed generic type, shared by all instances; it builds an empty TMessage for
    /// ParseJson to fill.
    /// </summary>
    static readonly MessageParser<TMessage> Parser = new(() => new TMessage());

    #endregion

    #region Private fields

    /// <summary>
    /// Replaced only by Create when settings are given; instances built by deserialization keep the
    /// default formatter.
    /// </summary>
    private JsonFormatter _jsonFormatter = JsonFormatter.Default;

    /// <summary>
    /// Null means no explicit override, so the getter falls back to the message's own version.
    /// </summary>
    private uint? _schemaVersion;

    #endregion

    #region Public properties

    /// <summary>
    /// Protobuf message
    /// </summary>
    [JsonIgnore]
    public TMessage? Value { get; private set; }

    /// <summary>
    /// Protobuf message as it is serialized with <see cref="JsonFormatter"/>
    /// </summary>
    public string Payload {
        // Value is serialized as a JSON string inside the wrapper, so the file holds the message
        // as escaped text rather than a nested object.
        get {
            return _jsonFormatter.Format(Value);
        }

        set {
            // Assigning Payload replaces Value; this is how deserialization restores the message,
            // since Value itself is ignored by Json.NET.
            Value = Parser.ParseJson(value);
        }
    }

    /// <summary>
    /// Some related data to the <see cref="Payload"/>
    /// </summary>
    public string? RelatedData { get; set; }

    /// <summary>
    /// Used to specify <see cref="TMessage"/> schema version
    /// </summary>
    public uint? SchemaVersion {
        // An explicitly set version wins over the one reported by the message; both may be null,
        // giving null.
        get => _schemaVersion ?? Value?.SchemaVersion;
        set => _schemaVersion = value;
    }

    /// <summary>
    /// Used to specify the custom types(e.g. error type)
    /// </summary>
    public string? CustomTypeName { get; set; }

    /// <summary>
    /// Full name of <see cref="TMessage"/>
    /// </summary>
    public string TypeName => typeof(TMessage).FullName;

    #endregion

    #region Public and private methods

    #region Create

    /// <summary>
    /// Creates an instance of <see cref="SerializableMessage{TMessage}"/> from <see cref="TMessage"/>
    /// </summary>
    /// <param name="message">Inner message</param>
    /// <param name="settings">Settings that determine how proto bytes message will be converted to json object</param>
    /// <returns>New created <see cref="SerializableMessage{TMessage}"/></returns>
    public static SerializableMessage<TMessage> Create([NotNull] TMessage message, JsonFormatter.Settings? settings = null)
    {
        var createdMessage = new SerializableMessage<TMessage> { Value = message };

        if (settings != null) {
            createdMessage._jsonFormatter = new JsonFormatter(settings);
        }

        return createdMessage;
    }

    #endregion

    #region Set/Add

    /// <summary>
    /// Sets inner type to the custom enum type for the specified <paramref name="customTypeName"/>.
    /// You can also use method <see cref="IsCustomTypeEqual{TCustomType}"/> to check set inner type.
    /// </summary>
    /// <param name="customTypeName">Inner type name</param>
    /// <returns><see cref="SerializableMessage{TMessage}"/></returns>
    public SerializableMessage<TMessage> SetCustomType<TCustomType>(TCustomType customTypeName) where TCustomType : Enum
    {
        // Stores the enum member name, e.g. Timeout becomes "Timeout"; IsCustomTypeEqual parses it
        // back by name.
        CustomTypeName = customTypeName.ToString();

        return this;
    }

    /// <summary>
    /// Adds related data to the message
    /// </summary>
    /// <param name="relatedData">Some type of related data</param>
    public SerializableMessage<TMessage> AddRelatedData(object relatedData)
    {
        // Related data is stored as a JSON string, so GetRelatedData must be called with a type
        // compatible with what was added.
        RelatedData = JsonConvert.SerializeObject(relatedData);

        return this;
    }

    #endregion
    #region Get

    /// <summary>
    /// Gets the related data
    /// </summary>
    public T? GetRelatedData<T>() => JsonConvert.DeserializeObject<T>(RelatedData!);

    #endregion
    #region To something

    private string ToJson()
    {
        try {
            JsonSerializerSettings? settings = null;

            // Null properties are dropped only when related data is present; otherwise null
            // SchemaVersion, CustomTypeName and RelatedData are written as null.
            if (RelatedData != null) {
                settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            }

            // Serializes the wrapper itself: Payload, RelatedData, SchemaVersion, CustomTypeName
            // and the read-only TypeName.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, settings);
        } catch (Exception e) {
            // Any serialization failure, including one from formatting Value, is rethrown with the
            // message type name and the original as inner exception.
            throw new SerializableMessageException(
                Constants.Exc1.Exceptions.Y() + typeof(TMessage).Name +
                Constants.Exc1.Exceptions.A1(),
                e);
        }
    }

    /// <summary>
    /// Serializes instance of <see cref="SerializableMessage{TMessage}"/> into the file
    /// </summary>
    /// <param name="file">File to serialize</param>
    public void Serialize(string file)
    {
        string json = ToJson();

        FileUtils.WriteQuietly(file, json);
    }

    #endregion
    #region Deserialize

    private static SerializableMessage<TMessage> DeserializeMessage(string json)
    {
        try {
            return JsonConvert.DeserializeObject<SerializableMessage<TMessage>>(json)!;
        } catch (Exception e) {
            throw new SerializableMessageException(
                Constants.Exc1.Exceptions.Y() + typeof(TMessage).Name +
                Constants.Exc1.Exceptions.Y1(),
                e);
        }
    }

    /// <summary>
    /// Deserializes <see cref="SerializableMessage{TMessage}"/> from file
    /// </summary>
    /// <param name="path">Path to JSON file</param>
    public static SerializableMessage<TMessage> DeserializeFromFile(string path)
    {
        string? json = FileUtils.ReadQuietly(path);

        // A null result from ReadQuietly is reported with the path instead of letting Json.NET
        // fail on null input.
        if (json == null) {
            throw new SerializableMessageException(
                Constants.Exc1.Exceptions.Y() + typeof(TMessage).Name +
                Constants.Exc1.Exceptions.Y2() + path + Constants.Exc1.Exceptions.Y3());
        }

        return DeserializeMessage(json);
    }

    #endregion

    /// <summary>
    /// Checks if inner type equals with the specified <paramref name="customType"/>.
    /// You can also use method <see cref="SetCustomType{TCustomType}"/> to set inner type
    /// </summary>
    /// <returns>True if inner type equals with the <paramref name="customType"/></returns>
    public bool IsCustomTypeEqual<TCustomType>(TCustomType customType) where TCustomType : struct, Enum
    {
        // Fails when CustomTypeName is null or names no member of TCustomType; matching is
        // case-sensitive.
        if (!Enum.TryParse(CustomTypeName, out TCustomType typedValue)) {
            return false;
        }

        return typedValue.Equals(customType);
    }
    #endregion
}
