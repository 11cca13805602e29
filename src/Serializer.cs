/*
 * Turns objects into bytes or Base64 text with BinaryFormatter, and packs Unity Vector2, Vector3,
 * Color and Quaternion values as raw 4-byte floats written by BitConverter in the machine's byte
 * order. The private helpers do the work, and the public methods come in pairs. Each serializeX
 * output is read back by the matching deserializeX, which expects the same byte order and layout.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Serializer
{
    static string encodeTo64(byte[] toEncodeAsBytes)
    {
        return Convert.ToBase64String(toEncodeAsBytes);
    }

    static byte[] decodeFrom64(string encodedData)
    {
        return Convert.FromBase64String(encodedData);
    }

    static byte[] objectToByteArray(object obj)
    {
        // A null object gives a null array, which serializeObjectToString passes on as a null
        // string.
        if (obj == null)
            return null;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);
        return ms.ToArray();
    }

    // Convert a byte array to an Object
    static object byteArrayToObject(byte[] arrBytes)
    {
        // The bytes are copied into a fresh stream and rewound to position 0, because Deserialize
        // reads from the current position. A null array throws at arrBytes.Length.
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        memStream.Write(arrBytes, 0, arrBytes.Length);
        memStream.Seek(0, SeekOrigin.Begin);
        return binForm.Deserialize(memStream);
    }

    public static byte[] serializeObject(object objectToSerialize)
    {
        return objectToByteArray(objectToSerialize);
    }

    public static string serializeObjectToString(object objectToSerialize)
    {
        byte[] arr = objectToByteArray(objectToSerialize);
        return null == arr ? null : encodeTo64(arr);
    }

    public static object deserializeObjectFromString(string strObjValue)
    {
        return byteArrayToObject(decodeFrom64(strObjValue));
    }

    /// <summary>
    /// objValue must be a byte[], such as serializeObject returns; any other type fails the cast.
    /// </summary>
    public static object deserializeObject(object objValue)
    {
        return byteArrayToObject((byte[])objValue);
    }

    /// <summary>
    /// The layout is x, y, z at offsets 0, 4 and 8, for 12 bytes in all.
    /// </summary>
    public static byte[] serializeVector3(Vector3 vector)
    {
        MemoryStream memoryStream = new MemoryStream(12);
        memoryStream.Write(BitConverter.GetBytes(vector.x), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(vector.y), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(vector.z), 0, 4);
        return memoryStream.ToArray();
    }

    public static Vector3 deserializeVector3(object objValue)
    {
        byte[] bytes = (byte[])objValue;
        Vector3 ret = new Vector3();
        // Arrays shorter than 12 bytes make BitConverter.ToSingle throw.
        ret.x = BitConverter.ToSingle(bytes, 0);
        ret.y = BitConverter.ToSingle(bytes, 4);
        ret.z = BitConverter.ToSingle(bytes, 8);
        return ret;
    }

    /// <summary>
    /// Four floats r, g, b, a are written. ToArray returns only the written bytes, so the result is
    /// 16 bytes even though the stream starts with capacity 12.
    /// </summary>
    public static byte[] serializeColor(Color color)
    {
        MemoryStream memoryStream = new MemoryStream(12);
        memoryStream.Write(BitConverter.GetBytes(color.r), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(color.g), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(color.b), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(color.a), 0, 4);
        return memoryStream.ToArray();
    }

    public static Color deserializeColor(object objValue)
    {
        byte[] bytes = (byte[])objValue;
        Color ret = new Color();
        ret.r = BitConverter.ToSingle(bytes, 0);
        ret.g = BitConverter.ToSingle(bytes, 4);
        ret.b = BitConverter.ToSingle(bytes, 8);
        ret.a = BitConverter.ToSingle(bytes, 12);
        return ret;
    }

    public static byte[] serializeVector2(Vector2 vector)
    {
        MemoryStream memoryStream = new MemoryStream(8);
        memoryStream.Write(BitConverter.GetBytes(vector.x), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(vector.y), 0, 4);
        return memoryStream.ToArray();
    }

    public static Vector2 deserializeVector2(object objValue)
    {
        byte[] bytes = (byte[])objValue;
        Vector2 ret = new Vector2();
        ret.x = BitConverter.ToSingle(bytes, 0);
        ret.y = BitConverter.ToSingle(bytes, 4);
        return ret;
    }

    /// <summary>
    /// Stores w first, then x, y and z, for 16 bytes; deserializeQuaternion reads them in the same
    /// order.
    /// </summary>
    public static byte[] serializeQuaternion(Quaternion quaternion)
    {
        MemoryStream memoryStream = new MemoryStream(12);
        memoryStream.Write(BitConverter.GetBytes(quaternion.w), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(quaternion.x), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(quaternion.y), 0, 4);
        memoryStream.Write(BitConverter.GetBytes(quaternion.z), 0, 4);
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Returns the Quaternion boxed as object, so callers must unbox it.
    /// </summary>
    public static object deserializeQuaternion(object objValue)
    {
        byte[] bytes = (byte[])objValue;
        Quaternion ret = new Quaternion();
        ret.w = BitConverter.ToSingle(bytes, 0);
        ret.x = BitConverter.ToSingle(bytes, 4);
        ret.y = BitConverter.ToSingle(bytes, 8);
        ret.z = BitConverter.ToSingle(bytes, 12);
        return ret;
    }


}
