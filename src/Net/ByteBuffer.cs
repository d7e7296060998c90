using System.IO;

namespace Net
{
    // Little-endian, as BinaryWriter writes the frame's length: WriteInt is 4 bytes, WriteBytes is
    // an int count followed by the bytes; the Read methods take them back in the same order.
    public class ByteBuffer
    {
        readonly MemoryStream stream;
        readonly BinaryWriter writer;
        readonly BinaryReader reader;

        public ByteBuffer()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

        public ByteBuffer(byte[] data)
        {
            stream = new MemoryStream(data ?? new byte[0]);
            reader = new BinaryReader(stream);
        }

        public void WriteInt(int value) { writer.Write(value); }

        public void WriteBytes(byte[] value)
        {
            value = value ?? new byte[0];
            writer.Write(value.Length);
            writer.Write(value);
        }

        public byte[] ToBytes()
        {
            if (writer != null) writer.Flush();
            return stream.ToArray();
        }

        public short ReadShort() { return reader.ReadInt16(); }
        public int ReadInt() { return reader.ReadInt32(); }
        public byte[] ReadBytes() { return reader.ReadBytes(reader.ReadInt32()); }
    }
}
