// Stand-in for the game engine's UNet NetworkWriter and NetworkReader, written from the calls in
// src/: a plain little-endian binary writer and reader over a MemoryStream. Packed integers are
// 7-bit groups; a GameObject travels as its netId and is looked up in the spawned-object table.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public NetworkWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }

        public void Write(short value) { writer.Write(value); }
        public void Write(int value) { writer.Write(value); }
        public void Write(uint value) { writer.Write(value); }
        public void Write(float value) { writer.Write(value); }
        public void Write(bool value) { writer.Write(value); }
        /// <summary>
        /// Strings get BinaryWriter's 7-bit length prefix here, where UNet writes a ushort byte
        /// count; a null still reads back as an empty string in both.
        /// </summary>
        public void Write(string value) { writer.Write(value ?? ""); }
        public void Write(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }
        public void Write(Color value) { writer.Write(value.r); writer.Write(value.g); writer.Write(value.b); writer.Write(value.a); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }
        public void Write(MessageBase msg) { msg.Serialize(this); }

        public void Write(GameObject value)
        {
            NetworkIdentity id = value == null ? null : value.GetComponent<NetworkIdentity>();
            if (value != null && id == null) Debug.LogWarning("NetworkWriter " + value.name + " has no NetworkIdentity");
            WritePackedUInt32(id == null ? 0u : id.netId.Value);
        }

        /// <summary>
        /// Packed integers here are 7-bit groups, low group first, with the high bit set while more
        /// follow, so 300 becomes 0xAC 0x02; UNet's writer uses a range-based varint instead (a
        /// single byte up to 240), so these bytes do not match the library's.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                writer.Write((byte)(value | 0x80));
                value >>= 7;
            }
            writer.Write((byte)value);
        }

        // A message is a ushort size (filled in by FinishMessage), a short type and the body.
        public void StartMessage(short msgType)
        {
            stream.SetLength(0);
            writer.Write((ushort)0);
            writer.Write(msgType);
        }

        public void FinishMessage()
        {
            long end = stream.Position;
            stream.Position = 0;
            writer.Write((ushort)(end - 4));
            stream.Position = end;
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }
    }

    public class NetworkReader
    {
        readonly MemoryStream stream;
        readonly BinaryReader reader;

        public NetworkReader() : this(new byte[0]) { }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public NetworkReader(byte[] buffer)
        {
            stream = new MemoryStream(buffer ?? new byte[0], false);
            reader = new BinaryReader(stream, Encoding.UTF8);
        }

        public short ReadInt16() { return reader.ReadInt16(); }
        public int ReadInt32() { return reader.ReadInt32(); }
        public uint ReadUInt32() { return reader.ReadUInt32(); }
        public float ReadSingle() { return reader.ReadSingle(); }
        public bool ReadBoolean() { return reader.ReadBoolean(); }
        public string ReadString() { return reader.ReadString(); }
        public Vector3 ReadVector3() { return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }
        public Color ReadColor() { return new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public GameObject ReadGameObject()
        {
            NetworkInstanceId id = ReadNetworkId();
            if (id.IsEmpty()) return null;
            GameObject go = ClientScene.FindLocalObject(id);
            if (go == null) go = NetworkServer.FindLocalObject(id);
            if (go == null) Debug.LogWarning("ReadGameObject netId:" + id + " go: null");
            return go;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; shift < 35; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                if ((b & 0x80) == 0) return value;
            }
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: packed value too long");
        }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }
    }
}
