// Stand-in for the native 7z unpacker plugin (Un7zip): real extraction on SharpCompress, counting files into the caller's arrays.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;

public static class Un7zip
{
    // Returns 0 on success; 1 for a missing archive, 2 for a damaged one or a failed write.
    // totalFiles[0] grows by the archive's file count before extraction, progress[0] by one per file written.
    public static int doExtract7z(string path, string dirPath, int[] progress, int[] totalFiles)
    {
        if (!File.Exists(path))
        {
            return 1;
        }
        try
        {
            using (SevenZipArchive archive = SevenZipArchive.Open(path, new ReaderOptions()))
            {
                Interlocked.Add(ref totalFiles[0], archive.Entries.Count(e => !e.IsDirectory));
                Directory.CreateDirectory(dirPath);
                string root = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (IReader reader = archive.ExtractAllEntries())
                {
                    while (reader.MoveToNextEntry())
                    {
                        if (reader.Entry.IsDirectory)
                        {
                            continue;
                        }
                        string target = Path.GetFullPath(Path.Combine(root, reader.Entry.Key));
                        if (!target.StartsWith(root))
                        {
                            return 2;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (FileStream fs = File.Create(target))
                        {
                            reader.WriteEntryTo(fs);
                        }
                        Interlocked.Increment(ref progress[0]);
                    }
                }
            }
            return 0;
        }
        catch (Exception)
        {
            return 2;
        }
    }
}
