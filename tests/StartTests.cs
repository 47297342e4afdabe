/*
 * Boots ProjectManager on a fresh engine world and checks how it reads the server configuration
 * JSON. The checks cover slot ranking by version and package name, the switches carried in the
 * chosen slots, changed download addresses, language fallback and the JSON reader. TestBoot.Fresh
 * gives each test a new temp data folder and resets ProjectManager's static fields by reflection,
 * so saved files and the singleton of an earlier test are not seen. TestSite serves a folder under
 * stubs/site over HTTP for the boot tests. Slots builds a minimal config holding the three slots
 * the parser needs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using LitJson;
using LuaFramework;
using UnityEngine;
using Xunit;

/// <summary>
/// The download site stand-in (python3 -m http.server on 127.0.0.1:18080) over stubs/site/mode.
/// </summary>
internal sealed class TestSite : IDisposable
{
    /// <summary>
    /// The python http.server child process; its redirected output and error are read and discarded
    /// so that a full pipe cannot block it.
    /// </summary>
    private readonly Process process;

    public static string Dir(string mode)
    {
        // Trims the trailing slash so GetDirectoryName returns the parent of the assets folder,
        // where the stubs folder sits.
        return Path.Combine(Path.GetDirectoryName(EngineHost.AssetsPath.TrimEnd('/')), "stubs", "site", mode);
    }

    public TestSite(string dir)
    {
        // Waits up to 120 × 0.5 s = 60 s for a server left by an earlier test to release the port,
        // then gives up.
        for (int i = 0; Listening(); i++)
        {
            if (i == 120) throw new Exception("port 18080 is already in use");
            Thread.Sleep(500);
        }
        process = Process.Start(new ProcessStartInfo("python3", "-m http.server 18080 --bind 127.0.0.1 --directory \"" + dir + "\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // Polls for up to 100 × 0.1 s = 10 s until the port accepts a connection, stopping early
        // if python exits.
        for (int i = 0; i < 100 && !process.HasExited; i++)
        {
            if (Listening()) return;
            Thread.Sleep(100);
        }
        throw new Exception("site stand-in did not start");
    }

    private static bool Listening()
    {
        try
        {
            // A successful connect means something is listening; the client is closed at once.
            using (new TcpClient("127.0.0.1", 18080)) return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public void Dispose()
    {
        // Kills the server and waits for it to exit, so the port is free for the next TestSite.
        process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}

/// <summary>
/// A fresh engine world and data folder, and the startup object as the engine loads it.
/// </summary>
internal static class TestBoot
{
    /// <summary>
    /// Lets reflection reach private and static members of the game types.
    /// </summary>
    public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Fresh()
    {
        // A unique temp folder per call, so each test starts without files saved by another.
        string data = Path.Combine(Path.GetTempPath(), "fw-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        EngineHost.PersistentDataPath = data;
        EngineHost.Reset();
        // ProjectManager keeps these values in static fields, so they are reset here by reflection
        // along with the engine.
        typeof(ProjectManager).GetField("_instance", Any).SetValue(null, null);
        typeof(ProjectManager).GetField("m_LoginScenePath", Any).SetValue(null, "/scenes/loginscene.unity3d");
        AppConst.DebugMode = false;
        return EngineHost.Instantiate("Startup");
    }

    public static List<string> CaptureLogs()
    {
        List<string> logs = new List<string>();
        // Collects only the message text of each log, not its stack trace or type.
        Application.logMessageReceived += (condition, stackTrace, type) => logs.Add(condition);
        return logs;
    }

    public static object Call(object target, string name, params object[] args)
    {
        // Looks the method up by name alone, which needs a name that is not overloaded.
        return target.GetType().GetMethod(name, Any).Invoke(target, args);
    }
}

public class StartTests
{
    /// <summary>
    /// Builds a config with three slots. slot1 matches by app version and slot2 by package name,
    /// either a partial name or the name plus extra text such as IsMatchBroad. slot3 has neither
    /// and is the fallback. Each slot sets its own KeyN so tests can see which slots were picked,
    /// and extraSlot3 appends fields to slot3.
    /// </summary>
    private static string Slots(string extraSlot3 = "", string slot2Package = null, string broad = "")
    {
        string pkg = slot2Package ?? Application.identifier;
        return "{\"VersionList\":[" +
            "{\"VersionID\":\"" + Application.version + "\",\"PackageName\":\"\",\"Key\":\"slot1\",\"Key1\":\"slot1\"}," +
            "{\"VersionID\":\"\",\"PackageName\":\"" + pkg + "\"" + broad + ",\"Key\":\"slot2\",\"Key2\":\"slot2\"}," +
            "{\"VersionID\":\"\",\"PackageName\":\"\",\"Key\":\"slot3\",\"Key3\":\"slot3\"" + extraSlot3 + "}]," +
            "\"ServerList\":[{\"ServerID\":\"1\",\"SocketAddress\":\"127.0.0.1\"}]}";
    }

    private static ProjectManager NewManager()
    {
        return TestBoot.Fresh().AddComponent<ProjectManager>();
    }

    private static bool Parse(ProjectManager pm, string json)
    {
        return (bool)TestBoot.Call(pm, "ParseJsonData", json);
    }

    [Fact]
    public void ReviewModeBootsToTheMiniGameEntry()
    {
        GameObject startup = TestBoot.Fresh();
        using (new TestSite(TestSite.Dir("review")))
        {
            ProjectManager pm = startup.AddComponent<ProjectManager>();
            // Runs frames for up to 120 s until the entry view shows 100 diamonds; on failure the
            // message lists every visible text.
            bool entry = EngineHost.RunUntil(() => EngineHost.VisibleTexts().Any(t => t.EndsWith("zuanshi/Text: 100")), 120f);
            Assert.True(entry, string.Join("\n", EngineHost.VisibleTexts()));
            // The review site's config puts the game in audit mode, and no update view is created
            // on the way to the mini game.
            Assert.True(pm.IsAudit());
            Assert.Null(UpdateView.Instance);
            // webUrl joins the base address with the platform and release folders.
            Assert.Equal("http://127.0.0.1:18080/Android/release/", pm.webUrl);
        }
    }

    [Fact]
    public void ParseJsonDataRanksSlotsAndMatchesBroadly()
    {
        ProjectManager pm = NewManager();
        string id = Application.identifier;
        // A slot matching both version and package outranks the version-only and package-only
        // slots, so its Key wins. Keys it lacks still come from the other matching slots, and
        // other has a different version, so it is ignored.
        string exact = "{\"VersionID\":\"" + Application.version + "\",\"PackageName\":\"" + id + "\",\"Key\":\"slot0\"},";
        string other = "{\"VersionID\":\"9.9.9\",\"PackageName\":\"\",\"Key\":\"other\",\"Key1\":\"other\"},";
        string json = Slots().Replace("\"VersionList\":[", "\"VersionList\":[" + exact + other);
        Assert.True(Parse(pm, json));
        Assert.Equal("slot0", pm.GetServerConfig("Key"));
        Assert.Equal("slot1", pm.GetServerConfig("Key1"));
        Assert.Equal("slot2", pm.GetServerConfig("Key2"));
        Assert.Equal("slot3", pm.GetServerConfig("Key3"));
        // A missing key and an out-of-range server index both return an empty string.
        Assert.Equal(string.Empty, pm.GetServerConfig("Missing"));
        Assert.Equal("127.0.0.1", pm.GetServerData(0, "SocketAddress"));
        Assert.Equal(string.Empty, pm.GetServerData(5, "SocketAddress"));

        // Part of the package name matches only with IsMatchBroad "1".
        string part = id.Substring(0, id.Length - 1);
        Assert.True(Parse(pm, Slots(slot2Package: part, broad: ",\"IsMatchBroad\":\"1\"")));
        Assert.Equal("slot2", pm.GetServerConfig("Key2"));
        // Without IsMatchBroad the partial name does not match, so parsing fails and the
        // TiShiKuangView dialog is shown.
        Assert.False(Parse(pm, Slots(slot2Package: part)));
        Assert.True(EngineHost.FindByPath("ProjectManager/Gengxin/TiShiKuangView").activeSelf);

        // Without slot 3, or with text that is not JSON, the error dialog quits.
        Assert.False(Parse(pm, Slots().Replace("\"PackageName\":\"\",\"Key\":\"slot3\"", "\"PackageName\":\"x\",\"Key\":\"slot3\"")));
        Assert.False(Parse(pm, "<html>404</html>"));
        // Tapping the error dialog's confirm button asks the engine to quit.
        Assert.True(EngineHost.Tap("ProjectManager/Gengxin/TiShiKuangView/center/Button_Grid/Button_queding"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ServerConfigSwitchesAndDebugTable()
    {
        ProjectManager pm = NewManager();
        Assert.True(Parse(pm, Slots()));
        Assert.False(pm.IsAudit());
        // With no switches, audit is off and unpacking is on; "0" keeps both defaults, while
        // IsAudit "2" turns audit on and NoUncompress "1" turns unpacking off.
        Assert.True(pm.IsUncompress());
        Assert.True(Parse(pm, Slots(",\"IsAudit\":\"0\",\"NoUncompress\":\"0\"")));
        Assert.False(pm.IsAudit());
        Assert.True(pm.IsUncompress());
        Assert.True(Parse(pm, Slots(",\"IsAudit\":\"2\",\"NoUncompress\":\"1\"")));
        Assert.True(pm.IsAudit());
        Assert.False(pm.IsUncompress());

        // In debug mode GetServerConfig gives NoticeName a fixed value and IsAudit an empty one,
        // so audit reads off even after the slot parse that set IsAudit "2".
        AppConst.DebugMode = true;
        try
        {
            Assert.Equal("Notice.nocache", pm.GetServerConfig("NoticeName"));
            Assert.Equal(string.Empty, pm.GetServerConfig("IsAudit"));
            Assert.False(pm.IsAudit());
        }
        finally
        {
            // Restored in finally because DebugMode is static and shared by other tests.
            AppConst.DebugMode = false;
        }
    }

    [Fact]
    public void ChangeWebUrlIsSavedAndUsed()
    {
        // Saves the static addresses so they can be restored afterwards.
        string webUrl = AppConst.WebUrl, ipUrl = AppConst.IpUrl;
        try
        {
            ProjectManager pm = NewManager();
            // {0} and {1} are filled with the platform and release folders, giving
            // .../moved/Android/release/.
            string moved = "http://127.0.0.1:18080/moved/{0}/{1}/";
            pm.LoadSucceed(Slots(",\"ChangeWebUrl\":\"" + moved + "\",\"ChangeIpUrl\":\"" + moved + "\""));
            Assert.Equal("http://127.0.0.1:18080/moved/Android/release/", pm.webUrl);
            Assert.Equal("http://127.0.0.1:18080/moved/Android/release/", pm.ipUrl);
            Assert.Equal(moved, Util.LoadStrInLocal("ChangeWebUrl", string.Empty));
            // The next start reads the saved address.
            AppConst.WebUrl = webUrl;
            // GetWebUrl prefers the ChangeWebUrl saved in local storage over AppConst.WebUrl.
            Assert.Equal("http://127.0.0.1:18080/moved/Android/release/", pm.GetWebUrl());
        }
        finally
        {
            AppConst.WebUrl = webUrl;
            AppConst.IpUrl = ipUrl;
        }
    }

    [Fact]
    public void LanguageStringFallsBackToChinese()
    {
        ProjectManager pm = NewManager();
        // Language table keyed first by text id, then by language code; filled directly by
        // reflection.
        var table = (Dictionary<int, Dictionary<string, string>>)typeof(ProjectManager).GetField("m_MultiLanguageList", TestBoot.Any).GetValue(pm);
        table[1] = new Dictionary<string, string> { { "CH", "中" }, { "KR", "한" } };
        table[2] = new Dictionary<string, string> { { "CH", "只有中文" } };
        Assert.Equal(LanguageType.KR, pm.m_LanguageType);
        // The current language is KR, so id 1 gives the KR text; id 2 has no KR entry and falls
        // back to CH; id 3 is absent and gives an empty string.
        Assert.Equal("한", pm.GetLanguageString(1));
        Assert.Equal("只有中文", pm.GetLanguageString(2));
        Assert.Equal(string.Empty, pm.GetLanguageString(3));
    }

    [Fact]
    public void JsonParsesNestedObjectsAndArrays()
    {
        // A missing key gives a node that compares equal to null, yet still yields an empty Value
        // and can be indexed further without throwing.
        JSONNode n = JSON.Parse("{\"a\":{\"b\":[1,{\"c\":\"x\"},[\"y\"]]},\"s\":\"t\"}");
        Assert.Equal("x", n["a"]["b"][1]["c"].Value);
        Assert.Equal("y", n["a"]["b"][2][0].Value);
        Assert.Equal(3, n["a"]["b"].AsArray.Count);
        Assert.Equal("t", (string)n["s"]);
        Assert.True(n["missing"] == null);
        Assert.Equal(string.Empty, n["missing"].Value);
        Assert.True(n["a"]["missing"]["deeper"] == null);
    }
}
