/*
 * Reads one named entry from a zip archive held by a ZipReader into a byte array, doing all the
 * work synchronously inside the constructor. It then acts like a finished WWW request: keepWaiting
 * is already false, and the result is read through bytes, text or error. If the reader is missing
 * or not opened, or the entry does not exist, error is set and bytes stays null.
 */
using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;

//WWW从zip加载文件
namespace LuaFramework
{
    public class WWWZip : CustomYieldInstruction, IDisposable
    {
        string terror;
        bool isDone;
        byte[] filedata;

        public WWWZip(ZipReader zipReader, string filename)
        {
            if (null == zipReader || !zipReader.Opened())
            {
                terror = "zipfile not loaded";
                isDone = true;
                return;
            }
            ZipFile zf = zipReader.GetZipFile();
            ZipEntry ze = null;
            if (null == zipReader || null == (ze = zf.GetEntry(filename)))
            {
                terror = "entry not found";
                isDone = true;
                return;
            }

            Stream zis = zf.GetInputStream(ze);
            Stream ms = new MemoryStream();
            
            // The copy buffer comes from the ZipReader, so its length sets the size of each chunk
            // read from the entry stream.
            byte[] buffer = zipReader.GetBuffer();
            while (true)
            {
                int read = zis.Read(buffer, 0, buffer.Length);
                if (read > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                else
                {
                    break;
                }
            }
            // The stream must be rewound before its contents are copied into an array sized to its
            // exact length.
            ms.Position = 0;
            filedata = new byte[ms.Length];
            ms.Read(filedata, 0, filedata.Length);
            ms.Close();
            zis.Close();

            isDone = true;
        }

        public override bool keepWaiting
        {
            get
            {
                return !isDone;
            }
        }

        public void Dispose()
        {
            terror = null;
            filedata = null;
        }

        public byte[] bytes
        {
            get { return filedata; }
        }

        public string text
        {
            // Decodes as UTF-8. On the error paths filedata is null, so check error before reading
            // text.
            get { return System.Text.Encoding.UTF8.GetString(filedata); }
        }

        public string error
        {
            get { return terror; }
        }
    }
}
