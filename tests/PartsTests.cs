/*
 * Checks assorted helpers, each on objects built inside its test. They cover the UI code
 * generator, which writes C# and Lua from a hierarchy of underscore-named objects. The rest cover
 * the shielded-word filter, zip reading, web message parsing, camera shake, the glow camera,
 * content sizing, the asset bundle watcher, AudioManager callbacks, the Logger switch,
 * SmallDataMgr checkpoints and RemoveChile. Child creates a named object with given components
 * under a parent. TempFile gives paths in a shared temporary folder that generated files are
 * written to and read back from. Most tests begin with EngineHost.Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CSharpProject;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using MYGame.Effect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    static Transform Child(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as set rather than
        // keeping its world values.
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go.transform;
    }

    static string TempFile(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "parts-tests");
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, name);
    }

    [Fact]
    public void CreateAutoClass_WritesOneLookupPerNamedObjectAndFoldsSmallNodes()
    {
        EngineHost.Reset();
        Transform root = new GameObject("Canvas").transform;
        Transform panel = Child(root, "Panel");
        Transform content = Child(panel, "Content");
        // Objects whose names start with an underscore become fields, while "plain" has no
        // underscore and must not appear.
        Child(content, "_A", typeof(Image));
        Child(content, "_B", typeof(Text));
        Child(content, "_C", typeof(Button));
        Child(content, "_D", typeof(Toggle));
        Transform small = Child(panel, "Small");
        Child(small, "_E", typeof(Text));
        Child(small, "_F", typeof(Text));
        Child(small, "_G", typeof(Text));
        Child(small, "plain", typeof(Text));
        Child(root, "_Close", typeof(Image), typeof(Button));
        Child(root, "_List (1)", typeof(GridLayoutGroup));
        string csFile = TempFile("UIPanel.cs"), luaFile = TempFile("UIPanel.lua");

        // Both generators run on the same hierarchy, so their C# and Lua outputs can be compared.
        CreateUICodeAuto.CreateAutoClass(enCreateCodeType.CSharp, csFile, root, "UIPanel");
        CreateUICodeAuto.CreateAutoClass(enCreateCodeType.Lua, luaFile, root, "UIPanel");

        string cs = File.ReadAllText(csFile);
        Assert.Contains("public class UIPanel : MonoBehaviour", cs);
        // The leading underscore of _A is replaced by m_ in the field name.
        Assert.Contains("    private Image       m_A;", cs);
        // Content has 4 entries and stays a node; Panel (2) and Small (3) fold into their parent.
        Assert.Contains("        Transform Content = transform.FindChild(\"Panel/Content\");", cs);
        Assert.Contains("        m_A = Content.FindChild(\"_A\").GetComponent<Image>();", cs);
        // Objects under a folded node are looked up by their full path from transform.
        Assert.Contains("        m_E = transform.FindChild(\"Panel/Small/_E\").GetComponent<Text>();", cs);
        Assert.DoesNotContain("Transform Panel", cs);
        Assert.DoesNotContain("Transform Small", cs);
        Assert.DoesNotContain("plain", cs);
        // The Button on _Close repeats the Image's field name and takes its index in the Button list.
        Assert.Contains("        m_Close = transform.FindChild(\"_Close\").GetComponent<Image>();", cs);
        Assert.Contains("        m_Close1 = transform.FindChild(\"_Close\").GetComponent<Button>();", cs);
        // The space and parentheses in "_List (1)" become _1 in the field name, and a
        // GridLayoutGroup is fetched as LayoutGroup.
        Assert.Contains("        m_List_1 = transform.FindChild(\"_List (1)\").GetComponent<LayoutGroup>();", cs);

        string lua = File.ReadAllText(luaFile);
        Assert.StartsWith("--region UIPanel.lua\n", lua);
        Assert.Contains("    local Content = transform:FindChild('Panel/Content');", lua);
        // The Lua output registers _C's button with AddClick and a handler named On_C. _Close's
        // Button takes the indexed name On_Close1, as in the C# output.
        Assert.Contains("    mLuaBehaviour:AddClick(Obj_CBtn,this.On_C)", lua);
        Assert.Contains("function UIPanel.On_C(go)", lua);
        Assert.Contains("function UIPanel.On_Close1(go)", lua);
        // Toggles are read through isOn, and layout-group objects are found as plain children.
        Assert.Contains("    this.is_D = PanleFindChildComponent(Content.gameObject,'_D','Toggle').isOn;", lua);
        Assert.Contains("    this._List_1 = PanleFindChild(transform.gameObject,'_List (1)')", lua);
        Assert.Contains("    this._E = PanleFindChildComponent(transform.gameObject,'Panel/Small/_E','Text');", lua);
    }

    [Fact]
    public void CreateAutoClass_ForAPanelUnderACanvasGivesPathsFromThePanelAndUniqueFields()
    {
        EngineHost.Reset();
        Transform panel = Child(new GameObject("Canvas").transform, "Panel");
        Child(panel, "_Btn", typeof(Image), typeof(Button));
        // Two objects share the name _Close under Row1 and Row2. Paths start below Panel, even
        // though Panel has a Canvas parent.
        Child(Child(panel, "Row1"), "_Close", typeof(Image), typeof(Button));
        Child(Child(panel, "Row2"), "_Close", typeof(Image), typeof(Button));
        string csFile = TempFile("UIRows.cs");

        CreateUICodeAuto.CreateAutoClass(enCreateCodeType.CSharp, csFile, panel, "UIRows");

        string cs = File.ReadAllText(csFile);
        Assert.Contains("        m_Btn = transform.FindChild(\"_Btn\").GetComponent<Image>();", cs);
        Assert.Contains("        m_Close = transform.FindChild(\"Row1/_Close\").GetComponent<Image>();", cs);
        List<string> fields = cs.Split('\n').Where(l => l.StartsWith("    private ")).Select(l => l.Split(' ').Last()).ToList();
        // Three objects with an Image and a Button each give six fields, and all six names must
        // differ.
        Assert.Equal(6, fields.Count);
        Assert.Equal(fields.Count, fields.Distinct().Count());
    }

    [Fact]
    public void ShieldedWords_JapaneseSkipsTheSpaceAndRepeatedWordsLoadOnce()
    {
        int language = AppConst.Language;
        // Japanese is set only while the words load and is restored in finally. The list holds a
        // single space and a repeated 78, and a null load follows.
        AppConst.Language = (int)LanguageType.Ja;
        MCShieldedWordManager manager = MCShieldedWordManager.GetInstance();
        try
        {
            manager.LoadShieldedWord(new[] { " ", "78", "78" });
            manager.LoadShieldedWord(null);
        }
        finally
        {
            AppConst.Language = language;
        }

        Assert.True(manager.HasLoad());
        // Under Japanese the space entry is not loaded, so a text containing a space passes
        // unchanged.
        Assert.Equal("5 0", manager.CheckShieldedWord("5 0"));
        // Each 78 becomes two asterisks, one per character it covers.
        Assert.Equal("**x**", manager.CheckShieldedWord("78x78"));
        Assert.Equal(string.Empty, manager.CheckShieldedWord(string.Empty));
    }

    [Fact]
    public void ZipReaderAndWWWZip_ReadEntriesAndReportMissingOnes()
    {
        string zip = TempFile("parts.zip");
        using (ZipOutputStream zos = new ZipOutputStream(File.Create(zip)))
        {
            zos.PutNextEntry(new ZipEntry("lua/Main.lua"));
            byte[] data = System.Text.Encoding.UTF8.GetBytes("print('主')");
            zos.Write(data, 0, data.Length);
        }
        EngineHost.Reset();
        List<string> logs = TestBoot.CaptureLogs();
        ZipReader reader = new ZipReader(zip);

        Assert.True(reader.Opened());
        // Exists ignores letter case, so "LUA/main.LUA" finds "lua/Main.lua".
        Assert.True(reader.Exists("LUA/main.LUA"));
        Assert.False(reader.Exists("lua/Other.lua"));
        Assert.Equal("print('主')", reader.ReadFileToString("lua/Main.lua"));
        // The UTF-8 text has 9 ASCII characters plus 3 bytes for 主, giving 12 bytes.
        Assert.Equal(12, reader.ReadFileToByteArray("lua/Main.lua").Length);
        // A missing entry gives null and logs the not-found error.
        Assert.Null(reader.ReadFileToString("lua/Other.lua"));
        Assert.Contains("--->ReadFileToByteArray error entry not found", logs);

        WWWZip www = new WWWZip(reader, "lua/Main.lua");
        // WWWZip finishes in its constructor, so keepWaiting is already false and text or error
        // can be read at once.
        Assert.False(www.keepWaiting);
        Assert.Null(www.error);
        Assert.Equal("print('主')", www.text);
        WWWZip missing = new WWWZip(reader, "lua/Other.lua");
        Assert.Equal("entry not found", missing.error);
        Assert.Null(missing.bytes);

        // After Close the reader reports itself closed, finds no entry and returns null bytes, and
        // a new WWWZip gets the not-loaded error.
        reader.Close();
        Assert.False(reader.Opened());
        Assert.False(reader.Exists("lua/Main.lua"));
        Assert.Null(reader.ReadFileToByteArray("lua/Main.lua"));
        Assert.Equal("zipfile not loaded", new WWWZip(reader, "lua/Main.lua").error);
    }

    [Fact]
    public void WebMediatorMessage_ParsesPathAndUnescapedValues()
    {
        // The title value is unescaped, and "flag" without an equals sign is dropped. "a=b=c"
        // keeps only b, and a repeated k keeps its last value, which leaves 3 keys.
        WebMediatorMessage msg = new WebMediatorMessage("game/open?title=Hello%20World&flag&a=b=c&k=1&k=2");

        Assert.Equal("game/open", msg.path);
        Assert.Equal("Hello World", msg.args["title"]);
        Assert.False(msg.args.ContainsKey("flag"));
        Assert.Equal("b", msg.args["a"]);
        Assert.Equal("2", msg.args["k"]);
        Assert.Equal(3, msg.args.Count);
        // Without a question mark the whole string is the path and there are no args.
        WebMediatorMessage bare = new WebMediatorMessage("close");
        Assert.Equal("close", bare.path);
        Assert.Empty(bare.args);
    }

    [Fact]
    public void ShakeCamera_ShakesCountTimesThenReturnsToRest()
    {
        EngineHost.Reset();
        GameObject cam = new GameObject("Cam");
        cam.AddComponent<Camera>();
        Vector3 rest = new Vector3(1f, 2f, 3f);
        cam.transform.localPosition = rest;
        ShakeCamera shake = new GameObject("Shake").AddComponent<ShakeCamera>();
        shake.SetCamera(cam);

        // Shake(3, 2f) moves x through three offsets, alternating -0.2 and +0.2, between rest at
        // the start and rest at the end.
        shake.Shake(3, 2f);
        List<float> offsets = new List<float>();
        EngineHost.RunUntil(() =>
        {
            // Each frame records the x offset rounded to 3 places, but only when it changes, so
            // the list is the sequence of positions rather than one entry per frame.
            float off = (float)Math.Round(cam.transform.localPosition.x - rest.x, 3);
            if (offsets.Count == 0 || offsets[offsets.Count - 1] != off)
            {
                offsets.Add(off);
            }
            // The loop stops once the shake has ended. Until then, each frame tries to start a
            // second shake.
            if (!shake.isshakeCamera)
            {
                return true;
            }
            // A second shake while one runs changes nothing.
            shake.Shake(10, 5f);
            return false;
        }, 5f);

        Assert.Equal(new[] { 0f, -0.2f, 0.2f, -0.2f, 0f }, offsets);
        Assert.Equal(rest, cam.transform.localPosition);
        Assert.False(shake.isshakeCamera);
    }

    [Fact]
    public void GlowEffect_RendersTheGlowLayerIntoAQuarterSizeBuffer()
    {
        EngineHost.Reset();
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.transform.position = new Vector3(0f, 5f, -10f);
        // Quater quality sizes the glow target texture to a quarter of the screen's width and
        // height.
        main.AddComponent<GlowEffect>().glowQuality = GlowEffect.GlowQuality.Quater;

        EngineHost.RunFrame();

        // The glow camera is a child found by its name. It culls only the GlowGroup layer, clears
        // to black and sits at the main camera's position.
        Camera glow = main.transform.Find("You should never see me, haha").GetComponent<Camera>();
        Assert.NotNull(main.GetComponent<Camera>());
        Assert.Equal(1 << LayerMask.NameToLayer("GlowGroup"), glow.cullingMask);
        Assert.NotEqual(-1, LayerMask.NameToLayer("GlowGroup"));
        Assert.Equal(Screen.width / 4, glow.targetTexture.width);
        Assert.Equal(Screen.height / 4, glow.targetTexture.height);
        Assert.Equal(CameraClearFlags.Color, glow.clearFlags);
        Assert.Equal(Color.black, glow.backgroundColor);
        Assert.Equal(main.transform.position, glow.transform.position);
    }

    [Fact]
    public void ContentImmediate_GivesTheMinOrPreferredSizePerFitMode()
    {
        EngineHost.Reset();
        GameObject go = new GameObject("Content");
        go.AddComponent<RectTransform>();
        VerticalLayoutGroup group = go.AddComponent<VerticalLayoutGroup>();
        group.spacing = 5f;
        ContentImmediate content = go.AddComponent<ContentImmediate>();
        Child(go.transform, "Line1", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "abcdef";
        Child(go.transform, "Line2", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "ab\ncd";
        // The fitter is not added here, so it comes with ContentImmediate.
        ContentSizeFitter fitter = go.GetComponent<ContentSizeFitter>();
        foreach (Text t in go.GetComponentsInChildren<Text>())
        {
            t.fontSize = 10;
        }

        fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        fitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
        // With vertical MinSize the height is the min size, 5, while the width is the preferred
        // 30.
        Assert.Equal(new Vector2(30f, 5f), content.GetPreferredSize());

        fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        // With Unconstrained the height becomes the preferred 35.
        Assert.Equal(new Vector2(30f, 35f), content.GetPreferredSize());
    }

    [Fact]
    public void AssetBundleWatcher_LogsBundlesCreatedChangedAndDeletedWhileStarted()
    {
        EngineHost.Reset();
        List<string> logs = TestBoot.CaptureLogs();
        GameObject go = new GameObject("ProjectManager");
        ProjectManager pm = go.AddComponent<ProjectManager>();
        typeof(ProjectManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, pm);
        typeof(ProjectManager).GetProperty("m_GameManager").SetValue(pm, go.AddComponent<GameManager>());
        // The ProjectManager and its GameManager are set up by reflection and then deactivated so
        // neither runs its own startup.
        go.SetActive(false);
        string dir = Util.DataPath + "scenes/";
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
        // A watcher is started on a folder that does not exist yet, and starting it must not
        // throw.
        AssetBundleWatcher missing = new AssetBundleWatcher("scenes/");
        missing.Start();
        Directory.CreateDirectory(dir);
        // This file exists before the watcher starts and is deleted only after Stop, so it must
        // never be logged.
        File.WriteAllText(dir + "before.unity3d", "x");
        AssetBundleWatcher watcher = new AssetBundleWatcher("scenes/");
        watcher.Start();

        File.WriteAllText(dir + "a.unity3d", "1");
        // A file without the .unity3d extension must not be logged.
        File.WriteAllText(dir + "skip.txt", "1");
        EngineHost.RunUntil(() => logs.Any(l => l.StartsWith("file Created:a.unity3d")), 5f);
        File.AppendAllText(dir + "a.unity3d", "2");
        EngineHost.RunUntil(() => logs.Any(l => l.StartsWith("file Changed:a.unity3d")), 5f);
        File.Delete(dir + "a.unity3d");
        EngineHost.RunUntil(() => logs.Any(l => l.StartsWith("file Deleted:a.unity3d")), 5f);
        // After Stop, deleting a bundle and running half a second must log nothing.
        watcher.Stop();
        File.Delete(dir + "before.unity3d");
        EngineHost.RunFor(0.5f);

        Assert.Contains("file Created:a.unity3d Progress: 0", logs);
        Assert.Contains("file Changed:a.unity3d Progress: 0", logs);
        Assert.Contains("file Deleted:a.unity3d Progress: 0", logs);
        Assert.DoesNotContain(logs, l => l.Contains("skip.txt") || l.Contains("before.unity3d"));
    }

    [Fact]
    public void AudioManager_CallsBackAfterTheClipAndAtOnceForAMissingOne()
    {
        EngineHost.Reset();
        AudioManager audio = AudioManager.Ins;
        int played = 0;
        bool missing = false;

        // The callback waits for the clip to end. Within 0.2 seconds it fires once and the
        // source's object is deactivated.
        audio.PlayAudio("click", () => played++);
        AudioSource source = audio.GetComponentsInChildren<AudioSource>(true)[0];
        Assert.True(source.gameObject.activeSelf);
        Assert.Equal(0, played);
        EngineHost.RunFor(0.2f);
        Assert.Equal(1, played);
        Assert.False(source.gameObject.activeSelf);

        // A second play reuses the now inactive source rather than adding one.
        audio.PlayAudio("click", null);
        Assert.Single(audio.GetComponentsInChildren<AudioSource>(true));
        // A clip that cannot be found calls back at once.
        audio.PlayAudio("no_such_clip", () => missing = true);
        Assert.True(missing);
    }

    [Fact]
    public void LoggerSwitch_SilencesEveryLevel()
    {
        EngineHost.Reset();
        List<string> logs = TestBoot.CaptureLogs();
        // With IsOpenLog off, no level reaches the log. Once it is back on, warnings come wrapped
        // in yellow color tags and errors come plain.
        Logger.IsOpenLog = false;
        Logger.Log("a");
        Logger.LogWarn("b");
        Logger.LogError("c");
        Logger.IsOpenLog = true;
        Logger.LogWarn("d");
        Logger.LogError("e");

        Assert.Equal(new[] { "<color=yellow>d</color>", "e" }, logs);
    }

    [Fact]
    public void SmallDataMgr_StartGameBeginsAtTheSavedCheckpoint()
    {
        EngineHost.Reset();
        // A saved checkpoint of 4 makes the first StartGame begin at level 4, with 6 clicks, 6
        // allowed errors and 6 film configs.
        Util.SaveStrInLocal("PlayerCheckpoint", "4");
        GameConfig.Exit();
        GameConfig.Init();
        SmallDataMgr mgr = new SmallDataMgr();

        mgr.StartGame();
        Assert.Equal(4, mgr.data.CurCheckpoint);
        Assert.Equal(6, mgr.data.AllClickCount);
        Assert.Equal(6, mgr.data.CanErrorCount);
        Assert.Equal(6, mgr.data.CurMoviceConfigs.Count);

        // The next StartGame moves to 5 and saves "5" under the same key.
        mgr.StartGame();
        Assert.Equal(5, mgr.data.CurCheckpoint);
        Assert.Equal("5", Util.LoadStrInLocal("PlayerCheckpoint", string.Empty));
    }

    [Fact]
    public void RemoveChile_DestroysEveryChildAtTheEndOfTheFrame()
    {
        EngineHost.Reset();
        Transform parent = new GameObject("List").transform;
        Child(parent, "a");
        Child(parent, "b");
        Child(parent, "c");

        // The children are gone only after a frame has run, so childCount is checked after
        // RunFrame.
        parent.RemoveChile();
        EngineHost.RunFrame();

        Assert.Equal(0, parent.childCount);
    }
}
