using System;
using System.IO;
using System.Text;

namespace LuaFramework
{
    /// <summary>
    /// A packet body for the socket layer. Big-endian throughout: a short is 2 bytes, a string is a
    /// 2-byte length and UTF-8, a byte block a 4-byte length and its bytes. Writes append at the end,
    /// reads go on from where the last read stopped, so a received packet is read in write order.
    /// </summary>
    public class ByteBuffer
    {
        MemoryStream stream;
        long readPos = 0;

        public ByteBuffer()
        {
            stream = new MemoryStream();
        }

        public ByteBuffer(byte[] data)
        {
            stream = new MemoryStream();
            if (data != null)
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public void Close()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }

        public void WriteShort(ushort v)
        {
            Append(new byte[] { (byte)(v >> 8), (byte)v });
        }

        public void WriteString(string v)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new ArgumentException("string longer than 65535 bytes");
            }
            WriteShort((ushort)bytes.Length);
            Append(bytes);
        }

        public void WriteBytes(byte[] v)
        {
            int n = v == null ? 0 : v.Length;
            Append(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
            if (n > 0)
            {
                Append(v);
            }
        }

        /// <summary>
        /// Raw bytes as they came, without a length.
        /// </summary>
        public void WriteClientBytes(byte[] v)
        {
            if (v != null)
            {
                Append(v);
            }
        }

        /// <summary>
        /// The whole content of another buffer, without a length: a copy of that packet.
        /// </summary>
        public void WriteByteBuffer(ByteBuffer buff)
        {
            Append(buff.ToBytes());
        }

        public ushort ReadShort()
        {
            byte[] b = Take(2);
            return (ushort)((b[0] << 8) | b[1]);
        }

        public string ReadString()
        {
            return Encoding.UTF8.GetString(Take(ReadShort()));
        }

        public byte[] ReadBytes()
        {
            byte[] b = Take(4);
            int n = (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
            if (n < 0)
            {
                throw new InvalidDataException("negative byte block length");
            }
            return Take(n);
        }

        public byte[] ToBytes()
        {
            return Open().ToArray();
        }

        MemoryStream Open()
        {
            if (stream == null)
            {
                throw new ObjectDisposedException("ByteBuffer");
            }
            return stream;
        }

        void Append(byte[] bytes)
        {
            MemoryStream s = Open();
            s.Seek(0, SeekOrigin.End);
            s.Write(bytes, 0, bytes.Length);
        }

        byte[] Take(int n)
        {
            MemoryStream s = Open();
            if (s.Length - readPos < n)
            {
                throw new EndOfStreamException("ByteBuffer: " + n + " bytes wanted, " + (s.Length - readPos) + " left");
            }
            byte[] b = new byte[n];
            s.Position = readPos;
            s.ReadExactly(b, 0, n);
            readPos += n;
            return b;
        }
    }
}
