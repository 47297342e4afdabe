/*
 * Wraps System.IO file and directory calls so callers get a result instead of an exception. The
 * read, write and delete methods catch errors and log them with Debug.LogError and the path; reads
 * then return null, writes return false, and deletes do nothing. A delete whose target is missing
 * also does nothing. Writes create the parent folder through createDirectory first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework.Common
{
    /// <summary>
    /// File helpers that log and report failure instead of throwing.
    /// </summary>
    public class FileTool
    {
        public static bool isExistFile(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// null when the file is missing or unreadable.
        /// </summary>
        public static string readAllText(string path)
        {
            try
            {
                // A missing file gives null without a log, so null alone does not tell a missing
                // file from an unreadable one; only the unreadable case logs.
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            catch (Exception e)
            {
                Debug.LogError("readAllText " + path + ": " + e.Message);
                return null;
            }
        }

        public static string[] readAllLines(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllLines(path) : null;
            }
            catch (Exception e)
            {
                Debug.LogError("readAllLines " + path + ": " + e.Message);
                return null;
            }
        }

        public static bool WriteAllText(string path, string content)
        {
            try
            {
                // A bare file name has an empty directory part, which createDirectory skips, so
                // the file goes into the working directory.
                createDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, content);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("WriteAllText " + path + ": " + e.Message);
                return false;
            }
        }

        public static bool writeBytesToFile(string path, byte[] data, bool append = false)
        {
            try
            {
                createDirectory(Path.GetDirectoryName(path));
                // Append adds to an existing file or creates a new one, while Create replaces any
                // existing content. A null data array throws inside the try and is logged as a
                // failure.
                using (FileStream fs = new FileStream(path, append ? FileMode.Append : FileMode.Create))
                {
                    fs.Write(data, 0, data.Length);
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("writeBytesToFile " + path + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// There is no try here, so a bad path or denied access throws to the caller. Inside the
        /// write methods that throw is caught by their handlers. A null or empty path is ignored.
        /// </summary>
        public static void createDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static void deleteDirectory(string path, bool recursive)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    // With recursive set to false, a non-empty folder makes Delete throw, and that
                    // error is logged and swallowed.
                    Directory.Delete(path, recursive);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("deleteDirectory " + path + ": " + e.Message);
            }
        }

        public static void deleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("deleteFile " + path + ": " + e.Message);
            }
        }

        public static void deleteFile(List<string> paths)
        {
            foreach (string path in paths)
            {
                // Each path is handled on its own, so one failure does not stop the rest.
                deleteFile(path);
            }
        }

        /// <summary>
        /// Size in bytes; 0 for a missing file.
        /// </summary>
        public static long getFileSize(string path)
        {
            // FileInfo throws for a null or empty path, and nothing here catches it.
            FileInfo info = new FileInfo(path);
            return info.Exists ? info.Length : 0;
        }
    }
}
