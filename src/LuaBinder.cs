/*
 * Registers the wrap classes with a Lua state, opening one module per namespace segment so that
 * each wrap is placed under its namespace's module. The root module is begun with null.
 */
using LuaInterface;

/// <summary>
/// Registers every wrap with the Lua state, each under the module of its namespace.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // BeginModule and EndModule must pair up. There are nine begins and nine ends, and the
        // final end closes the root opened with null.
        L.BeginModule(null);
        ContinuousGestureWrap.Register(L);
        ProjectManagerWrap.Register(L);
        L.BeginModule("LuaFramework");
        LuaFramework_SoundManagerWrap.Register(L);
        L.EndModule();
        L.BeginModule("UnityEngine");
        UnityEngine_FontStyleWrap.Register(L);
        L.EndModule();
        L.BeginModule("LuaInterface");
        LuaInterface_EventObjectWrap.Register(L);
        LuaInterface_LuaFieldWrap.Register(L);
        LuaInterface_LuaMethodWrap.Register(L);
        LuaInterface_LuaConstructorWrap.Register(L);
        L.EndModule();
        L.BeginModule("TencentMobileGaming");
        TencentMobileGaming_ITMGContextWrap.Register(L);
        TencentMobileGaming_QAVContextWrap.Register(L);
        TencentMobileGaming_ITMGPTTWrap.Register(L);
        TencentMobileGaming_QAVAuthBufferWrap.Register(L);
        L.EndModule();
        // A dotted namespace takes one nested module per segment, so the four modules opened here
        // need the four ends that follow.
        L.BeginModule("DG");
        L.BeginModule("Tweening");
        L.BeginModule("Plugins");
        L.BeginModule("Options");
        DG_Tweening_Plugins_Options_VectorOptionsWrap.Register(L);
        DG_Tweening_Plugins_Options_QuaternionOptionsWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
    }
}
