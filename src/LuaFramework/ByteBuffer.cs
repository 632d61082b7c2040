/*
 * Frames binary messages. A buffer made with no data, or with null, writes through a BinaryWriter,
 * and one made from a byte array reads it back through a BinaryReader, so each instance is either
 * a writer or a reader, never both. Integers go out in BinaryWriter's little-endian order, strings
 * carry a two-byte length and byte arrays a four-byte one, and ToBytes flushes and copies
 * everything written so far. Close releases the stream and clears all three fields.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace LuaFramework {
    public class ByteBuffer {
        MemoryStream stream;
        BinaryWriter writer;
        BinaryReader reader;

        public ByteBuffer() {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

        public ByteBuffer(byte[] data) {
            if (data != null) {
                stream = new MemoryStream(data);
                reader = new BinaryReader(stream);
            }
            else {
                stream = new MemoryStream();
                writer = new BinaryWriter(stream);
            }
        }

        public void Close() {
            if (writer != null) {
                writer.Close();
            }

            if (reader != null) {
                reader.Close();
            }

            stream.Close();
            writer = null;
            reader = null;
            stream = null;
        }

        public void WriteByte(byte v) {
            writer.Write(v);
        }

        public void WriteInt(int v) {
            writer.Write(v);
        }

        public void WriteShort(ushort v) {
            writer.Write(v);
        }

        public void WriteLong(long v) {
            writer.Write(v);
        }

        /// <summary>
        /// GetBytes, Reverse and ToSingle swap the float's bytes before the little-endian write, so
        /// on a little-endian machine floats are stored big-endian; ReadFloat applies the same
        /// swap, so the pair round-trips.
        /// </summary>
        public void WriteFloat(float v) {
            byte[] temp = BitConverter.GetBytes(v);
            Array.Reverse(temp);
            writer.Write(BitConverter.ToSingle(temp, 0));
        }

        public void WriteDouble(double v) {
            byte[] temp = BitConverter.GetBytes(v);
            Array.Reverse(temp);
            writer.Write(BitConverter.ToDouble(temp, 0));
        }

        /// <summary>
        /// The prefix counts UTF-8 bytes, not characters: "héllo" is 6 bytes, written as 06 00
        /// followed by the bytes.
        /// </summary>
        public void WriteString(string v) {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(v);
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void WriteBytes(byte[] v) {
            writer.Write(v.Length);
            writer.Write(v);
        }
        public byte ReadByte() {
            return reader.ReadByte(); ;
        }

        public int ReadInt() {
            return reader.ReadInt32();
        }

        /// <summary>
        /// Reads a signed Int16 and casts it, so a stored 0xFFFF comes back as 65535.
        /// </summary>
        public ushort ReadShort() {
            return (ushort)reader.ReadInt16();
        }

        public long ReadLong() {
            return reader.ReadInt64();
        }

        public float ReadFloat() {
            byte[] temp = BitConverter.GetBytes(reader.ReadSingle());
            Array.Reverse(temp);
            return BitConverter.ToSingle(temp, 0);
        }

        public double ReadDouble() {
            byte[] temp = BitConverter.GetBytes(reader.ReadDouble());
            Array.Reverse(temp);
            return BitConverter.ToDouble(temp, 0);
        }

        public string ReadString() {
            ushort len = this.ReadShort();
            byte[] buffer = new byte[len];
            buffer = reader.ReadBytes(len);
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        public byte[] ReadBytes() {
            int len = ReadInt();
            return reader.ReadBytes(len);
        }

        public byte[] ToBytes() {
            writer.Flush();
            return stream.ToArray();
        }

        public void Flush() {
            writer.Flush();
        }
    }
}
