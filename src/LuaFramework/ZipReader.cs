/*
 * Reads entries from a zip archive opened by path and returns an entry's decompressed contents as
 * bytes or UTF-8 text. ReadFileToByteArray copies the entry's input stream through a shared 2 KB
 * buffer into a memory stream, then copies that into an array of exact size. Open and Close reset
 * all held state, so one reader can be reused for another archive, and the finalizer also calls
 * Close.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace LuaFramework {
    public class ZipReader {

        ZipFile zipFile;
        byte[] readBuffer;
        Stream decompressStream;

        public ZipReader(string path) {
            Open(path);
        }

        ~ZipReader() {
            Close();
        }

        public void Open(string path) {
            // Closing first releases any archive already open before the new one replaces it.
            Close();
            zipFile = new ZipFile(path);
        }

        public void Close() {
            if (null != decompressStream) {
                decompressStream.Close();
            }
            if (null != zipFile) {
                zipFile.Close();
            }
            decompressStream = null;
            readBuffer = null;
            zipFile = null;
        }

        public bool Opened() {
            return null != zipFile;
        }

        public bool Exists(string file) {
            // The lookup ignores case, and FindEntry returns -1 when no entry matches.
            return null != zipFile && (-1 != zipFile.FindEntry(file, true));
        }

        public ZipEntry GetFileEntry(string filename) {
            return null == zipFile ? null : zipFile.GetEntry(filename);
        }

        public ZipFile GetZipFile() {
            return zipFile;
        }

        public byte[] GetBuffer() {
            if (null == readBuffer) {
                // The buffer is allocated on first use and kept until Close.
                readBuffer = new byte[1024 * 2];
            }
            return readBuffer;
        }

        public Stream GetDecompressMemory() {
            if (null == decompressStream) {
                decompressStream = new MemoryStream();
            }
            decompressStream.Position = 0;
            return decompressStream;
        }

        public byte[] ReadFileToByteArray(string file) {
            ZipEntry entry = null;
            // Returns null, after logging, both when no archive is open and when the entry is
            // missing.
            if (null == zipFile || null == (entry = zipFile.GetEntry(file))) {
                Debug.LogError("--->ReadFileToByteArray error entry not found");
                return null;
            }
            Stream stream = zipFile.GetInputStream(entry);
            Stream decompressedStream = GetDecompressMemory();
            byte[] readBuffer = GetBuffer();
            // Copies in chunks of at most the buffer size, and a read of zero marks the end of the
            // entry; a 5000-byte entry takes reads of 2048, 2048, 904, then 0.
            while (true) {
                int readCount = stream.Read(readBuffer, 0, readBuffer.Length);
                if (readCount > 0) {
                    decompressedStream.Write(readBuffer, 0, readCount);
                } else {
                    break;
                }
            }
            // Rewinds so the copy starts at the first written byte.
            decompressedStream.Position = 0;
            byte[] bytes = new byte[decompressedStream.Length];
            decompressedStream.Read(bytes, 0, bytes.Length); 
            decompressedStream.Close();
            // Dropping the closed stream makes the next call create a new MemoryStream.
            decompressStream = null;
            stream.Close();
            return bytes;
        }

        public string ReadFileToString(string file) {
            byte[] bytes = ReadFileToByteArray(file);
            if (null != bytes) {
                // A null from the byte read passes through as null.
                return System.Text.Encoding.UTF8.GetString(bytes);
            }
            return null;
        }
    }
}
