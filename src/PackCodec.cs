/*
 * Static helpers that turn a protobuf-net message into a byte array and back; an empty array is
 * used for a null message.
 */
using System.IO;
using UnityEngine;

public class PackCodec
{
    /// <summary>
    /// A null message gives an empty array. A serialization error is logged and also gives an empty
    /// array, so callers cannot tell the two apart.
    /// </summary>
    public static byte[] Serialize<T>(T msg)
    {
        try
        {
            byte[] buffer;
            if (msg == null)
            {
                buffer = new byte[0];
            }
            else
            {
                MemoryStream ms = new MemoryStream();
                ProtoBuf.Serializer.Serialize(ms, msg);
                buffer = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                ms.Dispose();
            }
            return buffer;
        }
        catch (System.Exception ex)
        {
            Debug.Log("Serialize。其值为：{0}" + ex);
            return new byte[0];
        } 
    }

    /// <summary>
    /// An empty array gives default(T). A parse error is logged and also returns default. A null
    /// array throws at the length check, before the try.
    /// </summary>
    public static T Deserialize<T>(byte[] message)
    {
        if (message.Length == 0)
        {
            return default(T);
        }

        try
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(message, 0, message.Length);
            ms.Position = 0;
            T msg = ProtoBuf.Serializer.Deserialize<T>(ms);
            ms.Dispose();
            return msg;
        }
        catch (System.Exception ex)
        {
            Debug.Log("Deserialize异常。其值为：{0}" + ex);
            return default(T);
        }

    }
}
