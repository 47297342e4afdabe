using System;
using CSharpProject;
using LitJson;
using LuaFramework;
using UnityEngine;

/// <summary>
/// Which SDK build this is; PlatformBridgeManager hands its name to the host.
/// </summary>
public enum EnSDKType
{
    enSDKType_AGame,
    enSDKType_Funcell,
    enSDKType_ElmeroJapan,
}

/// <summary>
/// Operations sent to the SDK and named again in its answers ("enSDKOperateType").
/// </summary>
public enum enSDKOperateType
{
    enOperateType_Recharge = 1,
    enOperateType_InstallStart = 2,
    enOperateType_InstallFinish = 3,
}

/// <summary>
/// Receives the SDK's messages from PlatformBridgeManager and routes each by its operation type.
/// </summary>
public class SDKManager
{
    private bool m_IsHadExitBox;

    /// <summary>
    /// True once the SDK said at launch that it shows its own exit box.
    /// </summary>
    public bool IsHadExitBox()
    {
        return m_IsHadExitBox;
    }

    public void ReceiveMsg(string msg)
    {
        Debug.Log("SDKManager ReceiveMsg " + msg);
        JSONNode node;
        try
        {
            node = JSON.Parse(msg);
        }
        catch (Exception e)
        {
            Debug.LogError("SDKManager bad msg : " + msg + " " + e.Message);
            return;
        }
        int operateType;
        if (node == null || !int.TryParse(node["enSDKOperateType"].Value, out operateType))
        {
            Debug.LogError("SDKManager msg without enSDKOperateType : " + msg);
            return;
        }
        switch ((enSDKOperateType)operateType)
        {
            case enSDKOperateType.enOperateType_Recharge:
                // The store's answer goes by name to the RechargeMgr the mini-game attached, else to its singleton.
                RechargeMgr recharge = UnityEngine.Object.FindObjectOfType<RechargeMgr>();
                if (recharge == null)
                {
                    recharge = RechargeMgr.Ins;
                }
                recharge.gameObject.SendMessage("ReceiveMsgFromSDK", msg);
                break;
            default:
                Debug.Log("SDKManager no handler for operate type " + operateType);
                break;
        }
    }

    /// <summary>
    /// The SDK's launch message: JSON whose "IsHadExitBox" is "1" when the SDK has its own exit box.
    /// </summary>
    public void OnReceiveLaunchInit(string msg)
    {
        Debug.Log("SDKManager OnReceiveLaunchInit " + msg);
        JSONNode node = JSON.Parse(msg);
        m_IsHadExitBox = node != null && node["IsHadExitBox"].Value == "1";
    }
}

public static class SDKUtil
{
    /// <summary>
    /// Sends {"enSDKOperateType":n} to the SDK through the platform bridge.
    /// </summary>
    public static void SendMsg2SDK(enSDKOperateType operateType)
    {
        PlatformBridgeManager bridge = LuaHelper.GetPlatformBridgeManager();
        if (bridge == null)
        {
            Debug.LogWarning("SendMsg2SDK without a platform bridge : " + operateType);
            return;
        }
        bridge.SendSDKMsgToPlatform("{\"enSDKOperateType\":" + (int)operateType + "}");
    }
}
