/*
 * Drives PlatformBridgeManager against AndroidActivityStandIn, which records each call in Calls
 * and answers from the Answers table. The tests check URL-parameter parsing, the device id
 * fallback and how SDK messages are routed. Each test starts from NewBridge, which resets the
 * engine and clears both tables, so a test does not see calls made by an earlier one.
 * RechargeMgr.IsCanRecharge is a static flag that the tests set and then restore. The recharge
 * test enters SmallProjectMgr so that a RechargeMgr object exists, then sends it raw JSON messages
 * built from the Recharge prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSharpProject;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    /// <summary>
    /// Prefix of an SDK message with operate type 1, left open at the result code; for example,
    /// Recharge + "3\"}" closes it as a message with enSDKOperateResult "3".
    /// </summary>
    const string Recharge = "{\"enSDKOperateType\":1,\"enSDKOperateResult\":\"";

    /// <summary>
    /// Resets the engine and clears the recorded calls and canned answers. Then it builds the
    /// Startup object, gives its ProjectManager the requested SDK type and adds the bridge last.
    /// </summary>
    static PlatformBridgeManager NewBridge(EnSDKType sdkType)
    {
        EngineHost.Reset();
        AndroidActivityStandIn.Calls.Clear();
        AndroidActivityStandIn.Answers.Clear();
        GameObject go = EngineHost.Instantiate("Startup");
        ProjectManager pm = go.AddComponent<ProjectManager>();
        pm.SDKType = sdkType;
        return go.AddComponent<PlatformBridgeManager>();
    }

    [Fact]
    public void InitPlatform_ReadsTheUrlParametersFromTheActivity()
    {
        PlatformBridgeManager bridge = NewBridge(EnSDKType.enSDKType_ElmeroJapan);
        // The answer is JSON whose urlparam holds the query string; %22 is an encoded quote, which
        // the parser drops, so from reads ad rather than "ad".
        AndroidActivityStandIn.Answers["GetUrlParam"] = "{\"urlparam\":\"uid=7&from=%22ad%22\"}";

        bridge.InitPlatform();

        Assert.Equal("7", bridge.GetUrlValue("uid"));
        Assert.Equal("ad", bridge.GetUrlValue("from"));
        Assert.Null(bridge.GetUrlValue("lang"));
        // InitPlatform first passes the object's name and the SDK type to the activity, then asks
        // for URL parameters; that name is where the activity sends its callbacks, as the next
        // line checks.
        Assert.Equal(new[] { "InitPlatformBridge(" + bridge.gameObject.name + ", enSDKType_ElmeroJapan, )", "GetUrlParam()" }, AndroidActivityStandIn.Calls);
        Assert.Equal(bridge.gameObject.name, AndroidActivityStandIn.CallbackObject);
    }

    [Fact]
    public void InitPlatform_OtherSdkTypesAskForNoUrlParameters()
    {
        PlatformBridgeManager bridge = NewBridge(EnSDKType.enSDKType_AGame);
        AndroidActivityStandIn.Answers["GetUrlParam"] = "{\"urlparam\":\"uid=7\"}";

        bridge.InitPlatform();

        Assert.Null(bridge.GetUrlValue("uid"));
        // With AGame the canned GetUrlParam answer is set but never fetched, so no key is known.
        Assert.DoesNotContain("GetUrlParam()", AndroidActivityStandIn.Calls);
    }

    [Fact]
    public void AnalysisUrlParam_SkipsItemsWithoutValueAndDropsQuotes()
    {
        Assert.Null(PlatformBridgeManager.AnalysisUrlParam(string.Empty));
        Assert.Null(PlatformBridgeManager.AnalysisUrlParam(null));

        // Traced: flag has no '=' and is skipped; %22k%22=%22v%22 loses its quotes and gives k to
        // v; a=b=c keeps only the second piece, b; =x gives an empty key. That makes three
        // entries.
        Dictionary<string, string> param = PlatformBridgeManager.AnalysisUrlParam("flag&%22k%22=%22v%22&a=b=c&=x");
        Assert.Equal(3, param.Count);
        Assert.Equal("v", param["k"]);
        Assert.Equal("b", param["a"]);
        Assert.Equal("x", param[string.Empty]);
        Assert.Empty(PlatformBridgeManager.AnalysisUrlParam("flag&other"));
        // A repeated key keeps the last value.
        Assert.Equal("2", PlatformBridgeManager.AnalysisUrlParam("a=1&a=2")["a"]);
    }

    [Fact]
    public void GetDeviceUniqueId_FallsBackToTheEngineIdWhenTheActivityHasNone()
    {
        PlatformBridgeManager bridge = NewBridge(EnSDKType.enSDKType_AGame);

        AndroidActivityStandIn.Answers["GetDeviceUniqueId"] = string.Empty;
        // An empty answer from the activity falls back to SystemInfo.deviceUniqueIdentifier; a
        // non-empty one is used as is.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, bridge.GetDeviceUniqueId());
        Assert.NotEmpty(bridge.GetDeviceUniqueId());

        AndroidActivityStandIn.Answers["GetDeviceUniqueId"] = "dev-7";
        Assert.Equal("dev-7", bridge.GetDeviceUniqueId());
    }

    [Fact]
    public void ReceiveMsgFromSDK_ReachesSDKManagerOnlyAfterInitPlatform()
    {
        PlatformBridgeManager bridge = NewBridge(EnSDKType.enSDKType_AGame);
        List<string> logs = TestBoot.CaptureLogs();
        RechargeMgr.IsCanRecharge = true;

        // Before InitPlatform the bridge has no SDK manager, so it only logs and leaves the
        // recharge flag and the exit-box state alone.
        bridge.SendMessage("ReceiveMsgFromSDK", Recharge + "3\"}");
        Assert.Contains("m_SDKManager == null ", logs);
        Assert.True(RechargeMgr.IsCanRecharge);
        Assert.False(bridge.IsHadExitBox());

        bridge.InitPlatform();
        // After InitPlatform, messages sent through the activity's UnitySendMessage reach the SDK
        // manager; result 3 clears IsCanRecharge.
        Assert.True(AndroidActivityStandIn.UnitySendMessage("ReceiveMsgFromSDK", Recharge + "3\"}"));
        Assert.False(RechargeMgr.IsCanRecharge);
        // The launch-init message with IsHadExitBox "1" turns IsHadExitBox on.
        AndroidActivityStandIn.UnitySendMessage("ReceiveLaunchInitMsgFromSDK", "{\"IsHadExitBox\":\"1\"}");
        Assert.True(bridge.IsHadExitBox());
        // Restores the static flag so later tests start with recharging allowed.
        RechargeMgr.IsCanRecharge = true;
    }

    [Fact]
    public void RechargeReceiveMsgFromSDK_HandlesEachAnswerCode()
    {
        PlatformBridgeManager bridge = NewBridge(EnSDKType.enSDKType_AGame);
        List<string> logs = TestBoot.CaptureLogs();
        // Entering the small project creates the RechargeMgr object, which receives SDK messages
        // directly here.
        SmallProjectMgr.Ins.Enter();
        GameObject recharge = UnityEngine.Object.FindObjectOfType<RechargeMgr>().gameObject;
        int diamonds = RechargeMgr.UserDiamond();

        RechargeMgr.IsCanRecharge = false;
        // Result 1 with a known product and RechargeResult "1" adds that product's diamonds (300
        // here) and allows recharging again.
        recharge.SendMessage("ReceiveMsgFromSDK", Recharge + "1\",\"productId\":\"com.sybebex.ticket_30\",\"RechargeResult\":\"1\"}");
        Assert.Equal(diamonds + 300, RechargeMgr.UserDiamond());
        Assert.True(RechargeMgr.IsCanRecharge);

        // An unknown product id adds no diamonds.
        recharge.SendMessage("ReceiveMsgFromSDK", Recharge + "1\",\"productId\":\"com.other.game\",\"RechargeResult\":\"1\"}");
        Assert.Equal(diamonds + 300, RechargeMgr.UserDiamond());

        RechargeMgr.IsCanRecharge = true;
        // Result 3 blocks further recharges until result 2 allows them again.
        recharge.SendMessage("ReceiveMsgFromSDK", Recharge + "3\"}");
        Assert.False(RechargeMgr.IsCanRecharge);

        recharge.SendMessage("ReceiveMsgFromSDK", Recharge + "2\"}");
        Assert.True(RechargeMgr.IsCanRecharge);

        recharge.SendMessage("ReceiveMsgFromSDK", Recharge + "4\"}");
        // Result 4 shows the closed-payment message in a visible text.
        Assert.Contains(EngineHost.VisibleTexts(), t => t.EndsWith("对不起，您关闭了支付功能无法充值"));

        // Truncated JSON is caught and logged as an Error line ending with the raw message, and
        // the diamond count stays the same.
        recharge.SendMessage("ReceiveMsgFromSDK", "{\"enSDKOperateResult\":\"1");
        Assert.Contains(logs, l => l.StartsWith("Error : ") && l.EndsWith("Msg : {\"enSDKOperateResult\":\"1"));
        Assert.Equal(diamonds + 300, RechargeMgr.UserDiamond());
    }
}
