using System.Runtime.Serialization;

/// <summary>
/// Base of the game's records. A record is built from a SerializationInfo: the one BinaryFormatter
/// hands in when loading saved data, or one PlistObject fills from a config dictionary. Subclasses
/// read their keys in initBySerializationInfo and write the same keys in GetObjectData.
/// </summary>
[System.Serializable]
public class BaseMetadata : ISerializable, IDealloc
{
    public BaseMetadata()
    {
    }

    public BaseMetadata(SerializationInfo info, StreamingContext ctxt)
    {
        initBySerializationInfo(info);
    }

    protected virtual void initBySerializationInfo(SerializationInfo info)
    {
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
    }

    public virtual void dealloc()
    {
    }
}
