/*
 * Checks GameManager's resource update. A first run against the normal site unpacks the package,
 * downloads version 1.0.2 and starts Lua, while the NoUncompress switch copies package files
 * instead and downloads only the changed ones. The other tests call GameManager's helpers
 * directly: parsing files.txt, the data-path guard, version comparison and size labels. The
 * download retry rules are driven by feeding completion events back through OnThreadCompleted
 * while the tasks stay queued on a ThreadManager that is never started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using LuaFramework;
using LuaFramework.Common;
using UnityEngine;
using Xunit;
using ResourceData = LuaFramework.GameManager.ResourceData;

public class UpdateTests
{
    [Fact]
    public void FirstRunUnpacksUpdatesAndStartsLua()
    {
        GameObject startup = TestBoot.Fresh();
        // Folder of version 1.0.2 on the site, read after the server has stopped so files can be
        // compared.
        string site = TestSite.Dir("normal") + "/Android/release/1.0.2/";
        using (new TestSite(TestSite.Dir("normal")))
        {
            ProjectManager pm = startup.AddComponent<ProjectManager>();
            Assert.True(EngineHost.RunUntil(() => pm.m_LuaGame != null, 120f), string.Join("\n", EngineHost.VisibleTexts()));
        }
        // After boot the data folder holds the new version code and the site's files.txt, and
        // every listed file matches its md5.
        Assert.Equal("1.0.2", File.ReadAllText(Util.DataPath + "VersionCode.txt"));
        string files = File.ReadAllText(site + "files.txt");
        Assert.Equal(files, File.ReadAllText(Util.DataPath + "files.txt"));
        foreach (ResourceData rd in GameManager.GetResourceDataByFile(files).Values)
        {
            Assert.Equal(rd.mMD5, Util.md5file(Util.DataPath + rd.mFileName));
        }
        // No res1.data is left in the data folder after unpacking.
        Assert.False(File.Exists(Util.DataPath + "res1.data"));
    }

    [Fact]
    public void FilesListParsing()
    {
        // Lines are split on \n or \r\n and blank lines are skipped. Fields are
        // name|code|size|md5, with md5 optional. The later a.txt line replaces the first, which
        // leaves 2 entries.
        var d = GameManager.GetResourceDataByFile("a.txt|c1|10|m1\n\nb.txt|c2|20\r\na.txt|c3|30|m3\r\n");
        Assert.Equal(2, d.Count);
        Assert.Equal("c3", d["a.txt"].mU3dCode);
        Assert.Equal(30, d["a.txt"].mSize);
        Assert.Equal("m3", d["a.txt"].mMD5);
        Assert.Equal(string.Empty, d["b.txt"].mMD5);
        Assert.Equal(20, d["b.txt"].mSize);
        // Null text gives an empty dictionary.
        Assert.Empty(GameManager.GetResourceDataByFile(null));

        // Equal name and equal non-empty code make two entries equal whatever their size and md5.
        // With an empty code the md5 decides, and two empty md5s are not equal. Codes c and d with
        // different md5s are not equal.
        Assert.True(new ResourceData("f", "c", 1, "m").Equals(new ResourceData("f", "c", 2, "x")));
        Assert.True(new ResourceData("f", "", 1, "m").Equals(new ResourceData("f", "", 1, "m")));
        Assert.False(new ResourceData("f", "", 1, "").Equals(new ResourceData("f", "", 1, "")));
        Assert.False(new ResourceData("f", "c", 1, "m").Equals(new ResourceData("f", "d", 1, "n")));
    }

    [Fact]
    public void PathsVersionsAndSizes()
    {
        // IsInsideDataPath rejects an empty path and a path that climbs out of the data folder
        // through .., even one that first goes down into lua.
        MethodInfo inside = typeof(GameManager).GetMethod("IsInsideDataPath", TestBoot.Any);
        Assert.True((bool)inside.Invoke(null, new object[] { "lua/Main.lua" }));
        Assert.False((bool)inside.Invoke(null, new object[] { "../PlayerPrefs.txt" }));
        Assert.False((bool)inside.Invoke(null, new object[] { "lua/../../x" }));
        Assert.False((bool)inside.Invoke(null, new object[] { "" }));

        // Parts are compared as numbers, so 1.0.10 beats 1.0.9 and 1.1 beats 1.0.5. Equal strings
        // do not count as higher, and neither do 1.0 against 1.0.0 or the v-prefixed pair.
        Assert.True(DataHelper.IsVersionHigh("1.0.10", "1.0.9"));
        Assert.False(DataHelper.IsVersionHigh("v1.0.1", "v1.0.2"));
        Assert.False(DataHelper.IsVersionHigh("1.0.2", "1.0.2"));
        Assert.True(DataHelper.IsVersionHigh("1.1", "1.0.5"));
        Assert.False(DataHelper.IsVersionHigh("1.0", "1.0.0"));

        // Below 1024 the label shows whole bytes. Above that the value is divided by 1024 per step
        // and shown with two decimals, stopping at GB, so 2 TB shows as 2048.00GB.
        Assert.Equal("1023B", Util.ConverToSizeUnit(1023));
        Assert.Equal("1.50KB", Util.ConverToSizeUnit(1536));
        Assert.Equal("1.00MB", Util.ConverToSizeUnit(1024 * 1024));
        Assert.Equal("3.00GB", Util.ConverToSizeUnit(3L << 30));
        Assert.Equal("2048.00GB", Util.ConverToSizeUnit(2L << 40));
    }

    [Fact]
    public void FailedDownloadsRetryThenUseBackup()
    {
        GameObject go = TestBoot.Fresh();
        ProjectManager pm = go.AddComponent<ProjectManager>();
        ThreadManager tm = go.AddComponent<ThreadManager>(); // not started: tasks stay queued
        // Set by reflection so GameManager queues its download tasks into this unstarted manager.
        typeof(ProjectManager).GetProperty("m_ThreadManager").SetValue(pm, tm);
        GameManager gm = go.AddComponent<GameManager>();
        var tasks = (Queue<ThreadEvent>)typeof(ThreadManager).GetField("events", TestBoot.Any).GetValue(tm);
        var pending = (IDictionary)typeof(GameManager).GetField("needDownloadFiles", TestBoot.Any).GetValue(gm);
        Type infoType = typeof(GameManager).GetNestedType("DownLoadInfo", TestBoot.Any);

        string file = Util.DataPath + "res/a.txt";
        FileTool.writeBytesToFile(file, new byte[] { 1, 2, 3 });
        var rd = new ResourceData("res/a.txt", "c", 3, Util.md5file(file));
        // A DownLoadInfo holds the main, backup and ip URLs, the local path and the expected
        // ResourceData.
        object info = Activator.CreateInstance(infoType, "main/a", "bak/a", "ip/a", file, rd);
        pending.Add(file, info);
        // Feeds an event named by p[0], with p[1] as its payload, for this file into GameManager
        // as a finished thread task would.
        Action<object[]> report = p => TestBoot.Call(gm, "OnThreadCompleted", new NotiData((string)p[0], file, p[1]));
        var failed = new AsyncCompletedEventArgs(new WebException("refused"), false, null);
        var ok = new AsyncCompletedEventArgs(null, false, null);

        var urls = new List<string>();
        // Eleven failures give the URL order asserted below: four tries on main, five on backup,
        // then main again. The failed file is deleted.
        for (int i = 0; i < 11; i++)
        {
            report(new object[] { "UpdateDownload", failed });
            urls.Add((string)tasks.Dequeue().evParams[0]);
        }
        Assert.Equal(new[] { "main/a", "main/a", "main/a", "main/a", "bak/a", "bak/a", "bak/a", "bak/a", "bak/a", "main/a", "main/a" }, urls);
        Assert.False(File.Exists(file));

        // A wrong md5 is retried once; a wrong size every time; then the file is kept.
        FileTool.writeBytesToFile(file, new byte[] { 9, 9, 9 });
        // Progress reports the size downloaded; 3 bytes with the wrong content match the size but
        // not the md5, so one retry is queued.
        report(new object[] { "UpdateProgress", 3L });
        report(new object[] { "UpdateDownload", ok });
        Assert.Single(tasks);
        tasks.Clear();
        // 2 bytes against an expected size of 3 queue another retry.
        FileTool.writeBytesToFile(file, new byte[] { 9, 9 });
        report(new object[] { "UpdateProgress", 2L });
        report(new object[] { "UpdateDownload", ok });
        Assert.Single(tasks);
        FileTool.writeBytesToFile(file, new byte[] { 9, 9, 9 });
        report(new object[] { "UpdateProgress", 3L });
        report(new object[] { "UpdateDownload", ok });
        // The third try, with the right size but still the wrong md5, is accepted: the file leaves
        // the pending list and its 3 bytes count towards the downloaded size.
        Assert.Equal(0, pending.Count);
        Assert.Equal(3L, typeof(GameManager).GetField("currentDownLoadSize", TestBoot.Any).GetValue(gm));

        // Without a backup URL every retry goes to the main one.
        pending.Add(file, Activator.CreateInstance(infoType, "main/a", string.Empty, "ip/a", file, rd));
        tasks.Clear();
        for (int i = 0; i < 6; i++)
        {
            report(new object[] { "UpdateDownload", failed });
        }
        // Every queued retry uses main/a, because the backup URL is empty.
        Assert.All(tasks, t => Assert.Equal("main/a", t.evParams[0]));
    }

    [Fact]
    public void NoUncompressCopiesPackageFilesThenUpdates()
    {
        GameObject startup = TestBoot.Fresh();
        // Copies the normal site into a temp folder so its config can be changed without touching
        // the shared one.
        string dir = Path.Combine(Path.GetTempPath(), "fw-site-" + Guid.NewGuid().ToString("N"));
        string normal = TestSite.Dir("normal");
        foreach (string f in Directory.GetFiles(normal, "*", SearchOption.AllDirectories))
        {
            FileTool.writeBytesToFile(dir + f.Substring(normal.Length), File.ReadAllBytes(f));
        }
        string cfg = dir + "/Android/release/ServerConfig_v1.json";
        // Inserts NoUncompress "1" before ResUpdateVersion in the config JSON.
        File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("\"ResUpdateVersion\"", "\"NoUncompress\": \"1\", \"ResUpdateVersion\""));
        using (new TestSite(dir))
        {
            ProjectManager pm = startup.AddComponent<ProjectManager>();
            Assert.True(EngineHost.RunUntil(() => pm.m_LuaGame != null, 120f), string.Join("\n", EngineHost.VisibleTexts()));
        }
        Directory.Delete(dir, true);
        string site = normal + "/Android/release/1.0.2/";
        Assert.Equal("1.0.2", File.ReadAllText(Util.DataPath + "VersionCode.txt"));
        Assert.Equal(File.ReadAllText(site + "files.txt"), File.ReadAllText(Util.DataPath + "files.txt"));
        // The Lua files match the StreamingAssets copies byte for byte.
        foreach (string lua in new[] { "lua/Main.lua", "lua/Logic/Game.lua", "lua/Logic/Network.lua" })
        {
            Assert.Equal(File.ReadAllBytes(Application.streamingAssetsPath + "/" + lua), File.ReadAllBytes(Util.DataPath + lua));
        }
        // Only the copy branch keeps update_files.txt: it lists just the downloaded files.
        Assert.Equal(new[] { "res/config.txt", "res/events.txt", "res/notice.txt" }, File.ReadAllLines(Util.DataPath + "update_files.txt").OrderBy(l => l));
        // The three downloaded files match the copies in the site's 1.0.2 folder.
        foreach (string res in new[] { "res/config.txt", "res/events.txt", "res/notice.txt" })
        {
            Assert.Equal(File.ReadAllBytes(site + res), File.ReadAllBytes(Util.DataPath + res));
        }
    }
}
