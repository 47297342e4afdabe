/*
 * Exposes QAVContext to Lua scripts through ToLua. Register builds a Lua class table for it and
 * binds each Lua name to a static callback. Each callback reads its arguments from the Lua stack
 * by position, calls the matching QAVContext member, pushes any result, and returns how many
 * values it pushed (0 or 1). Managed exceptions are handed to toluaL_exception so they surface in
 * Lua as errors rather than escaping into native code. Every instance callback expects the context
 * at stack index 1, so scripts call them with colon syntax, while GetInstance takes no arguments.
 * The five events are bound as properties: the getter yields an EventObject tag, and the setter
 * applies the add or remove that an incoming EventObject carries.
 */
using System;
using LuaInterface;
using TencentMobileGaming;

public class TencentMobileGaming_QAVContextWrap
{
	public static void Register(LuaState L)
	{
		// Everything registered between BeginClass and EndClass goes into the QAVContext class
		// table, and the second argument names ITMGContext as its base type. EndClass must close
		// the block after the last registration.
		L.BeginClass(typeof(QAVContext), typeof(ITMGContext));
		L.RegFunction("GetInstance", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetInstance));
		L.RegFunction("Poll", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.Poll));
		L.RegFunction("Pause", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.Pause));
		L.RegFunction("Resume", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.Resume));
		L.RegFunction("Init", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.Init));
		L.RegFunction("Uninit", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.Uninit));
		L.RegFunction("GetSDKVersion", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetSDKVersion));
		L.RegFunction("SetAppVersion", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.SetAppVersion));
		L.RegFunction("SetLogLevel", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.SetLogLevel));
		L.RegFunction("SetLogPath", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.SetLogPath));
		L.RegFunction("SetRecvMixStreamCount", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.SetRecvMixStreamCount));
		L.RegFunction("SetTestEnv", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.SetTestEnv));
		L.RegFunction("IsRoomEntered", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.IsRoomEntered));
		L.RegFunction("EnterRoom", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.EnterRoom));
		L.RegFunction("EnterTeamRoom", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.EnterTeamRoom));
		L.RegFunction("ExitRoom", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.ExitRoom));
		L.RegFunction("GetRoom", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetRoom));
		L.RegFunction("GetRoomInner", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetRoomInner));
		L.RegFunction("GetAudioCtrl", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetAudioCtrl));
		L.RegFunction("GetAudioCtrlInner", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetAudioCtrlInner));
		L.RegFunction("GetAudioEffectCtrl", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetAudioEffectCtrl));
		L.RegFunction("GetAudioEffectCtrlInner", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetAudioEffectCtrlInner));
		L.RegFunction("GetPttCtrl", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.GetPttCtrl));
		// Routes Lua's tostring on a context through ToLua's shared conversion instead of a
		// wrapper of its own.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// RegVar pairs a getter and a setter callback under one Lua name. Reading ctx.mOpenID
		// calls the first callback and assigning to it calls the second.
		L.RegVar("mOpenID", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_mOpenID), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_mOpenID));
		// Events are registered as variables rather than functions. Reading one returns an
		// EventObject tag, and writing one must supply an EventObject whose op decides between
		// subscribing and unsubscribing.
		L.RegVar("OnEnterRoomCompleteEvent", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_OnEnterRoomCompleteEvent), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_OnEnterRoomCompleteEvent));
		L.RegVar("OnExitRoomCompleteEvent", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_OnExitRoomCompleteEvent), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_OnExitRoomCompleteEvent));
		L.RegVar("OnRoomDisconnectEvent", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_OnRoomDisconnectEvent), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_OnRoomDisconnectEvent));
		L.RegVar("OnEndpointsUpdateInfoEvent", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_OnEndpointsUpdateInfoEvent), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_OnEndpointsUpdateInfoEvent));
		L.RegVar("OnRoomTypeChangedEvent", new LuaCSFunction(TencentMobileGaming_QAVContextWrap.get_OnRoomTypeChangedEvent), new LuaCSFunction(TencentMobileGaming_QAVContextWrap.set_OnRoomTypeChangedEvent));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as callable from native code, which ahead-of-time
	/// compiled Mono builds need for a method handed to the Lua runtime as a function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstance(IntPtr L)
	{
		int result;
		try
		{
			// Zero arguments means Lua calls this with dot syntax, QAVContext.GetInstance(), and
			// passes no self. Any extra argument makes the check fail, and the catch turns that
			// failure into a Lua error.
			ToLua.CheckArgsCount(L, 0);
			QAVContext o = QAVContext.GetInstance();
			ToLua.PushObject(L, o);
			// The return value tells Lua how many values this call left on the stack, here the one
			// context object.
			result = 1;
		}
		catch (Exception e)
		{
			// Any exception, including a failed argument check, is passed to ToLua, which reports
			// it to Lua as an error. Whatever it returns is passed back as this callback's result.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Poll(IntPtr L)
	{
		int result;
		try
		{
			// The count includes self, so 1 means ctx:Poll() with no further arguments.
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			int num = qAVContext.Poll();
			// The int status from the context goes back to Lua as an integer.
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Pause(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			int num = qAVContext.Pause();
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Resume(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			int num = qAVContext.Resume();
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		int result;
		try
		{
			// Three slots: self, then the app id string at index 2 and the open id string at index
			// 3, read in that order.
			ToLua.CheckArgsCount(L, 3);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			string appid = ToLua.CheckString(L, 2);
			string openID = ToLua.CheckString(L, 3);
			// The context's int status code is returned to Lua unchanged.
			int num = qAVContext.Init(appid, openID);
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Uninit(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			int num = qAVContext.Uninit();
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSDKVersion(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			string sDKVersion = qAVContext.GetSDKVersion();
			LuaDLL.lua_pushstring(L, sDKVersion);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAppVersion(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: self and the version string.
			ToLua.CheckArgsCount(L, 2);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			string version = ToLua.CheckString(L, 2);
			qAVContext.SetAppVersion(version);
			// Zero results: the Lua call returns nothing because SetAppVersion has no return
			// value.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLogLevel(IntPtr L)
	{
		int result;
		try
		{
			// Four slots: self, a numeric log level, then two booleans for console output and file
			// output.
			ToLua.CheckArgsCount(L, 4);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// Lua numbers arrive as double, and the cast truncates toward zero, so passing 2.9
			// sets level 2.
			int logLevel = (int)LuaDLL.luaL_checknumber(L, 2);
			bool bOutputToConsole = LuaDLL.luaL_checkboolean(L, 3);
			bool bOutputToFile = LuaDLL.luaL_checkboolean(L, 4);
			// Nothing is pushed afterwards, so the Lua call yields no value.
			qAVContext.SetLogLevel(logLevel, bOutputToConsole, bOutputToFile);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLogPath(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// The path string at index 2 is passed through as is.
			string path = ToLua.CheckString(L, 2);
			qAVContext.SetLogPath(path);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRecvMixStreamCount(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// Truncated like the log level, so 3.7 requests 3 streams. The context's int status is
			// pushed back.
			int recvMixStreamCount = (int)LuaDLL.luaL_checknumber(L, 2);
			int num = qAVContext.SetRecvMixStreamCount(recvMixStreamCount);
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTestEnv(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// The flag at index 2 must be a Lua boolean value.
			bool bEnable = LuaDLL.luaL_checkboolean(L, 2);
			int num = qAVContext.SetTestEnv(bEnable);
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsRoomEntered(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			bool b = qAVContext.IsRoomEntered();
			// The answer goes back as a real Lua boolean, not as 0 or 1.
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterRoom(IntPtr L)
	{
		int result;
		try
		{
			// Four slots: self, the room name, the room type and the auth buffer.
			ToLua.CheckArgsCount(L, 4);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			string roomName = ToLua.CheckString(L, 2);
			// The room type is fetched with a type-checked CheckObject and then cast to the
			// ITMGRoomType enum.
			ITMGRoomType eRoomType = (ITMGRoomType)ToLua.CheckObject(L, 3, typeof(ITMGRoomType));
			// The auth data reaches the context as a byte array.
			byte[] pAuthBuffer = ToLua.CheckByteBuffer(L, 4);
			int num = qAVContext.EnterRoom(roomName, eRoomType, pAuthBuffer);
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterTeamRoom(IntPtr L)
	{
		int result;
		try
		{
			// Six slots: the four that EnterRoom takes, plus two numbers at indexes 5 and 6.
			ToLua.CheckArgsCount(L, 6);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			string roomName = ToLua.CheckString(L, 2);
			ITMGRoomType eRoomType = (ITMGRoomType)ToLua.CheckObject(L, 3, typeof(ITMGRoomType));
			byte[] pAuthBuffer = ToLua.CheckByteBuffer(L, 4);
			// Both numbers are truncated from double to int, so 12.0 and 12.9 both give 12.
			int bizScene = (int)LuaDLL.luaL_checknumber(L, 5);
			int teamID = (int)LuaDLL.luaL_checknumber(L, 6);
			int num = qAVContext.EnterTeamRoom(roomName, eRoomType, pAuthBuffer, bizScene, teamID);
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ExitRoom(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			int num = qAVContext.ExitRoom();
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoom(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// The interface-typed getter and GetRoomInner both push whatever object the context
			// returns; they differ only in the static type of the C# call.
			ITMGRoom room = qAVContext.GetRoom();
			ToLua.PushObject(L, room);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoomInner(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			QAVRoom roomInner = qAVContext.GetRoomInner();
			ToLua.PushObject(L, roomInner);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioCtrl(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// Same pattern as GetRoom: the object is pushed back for Lua to call further methods
			// on.
			ITMGAudioCtrl audioCtrl = qAVContext.GetAudioCtrl();
			ToLua.PushObject(L, audioCtrl);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioCtrlInner(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// Returns the concrete QAVAudioCtrl type, where GetAudioCtrl returns the ITMGAudioCtrl
			// interface.
			QAVAudioCtrl audioCtrlInner = qAVContext.GetAudioCtrlInner();
			ToLua.PushObject(L, audioCtrlInner);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioEffectCtrl(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			ITMGAudioEffectCtrl audioEffectCtrl = qAVContext.GetAudioEffectCtrl();
			ToLua.PushObject(L, audioEffectCtrl);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioEffectCtrlInner(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// Concrete counterpart of GetAudioEffectCtrl, pushed the same way.
			QAVAudioEffectCtrl audioEffectCtrlInner = qAVContext.GetAudioEffectCtrlInner();
			ToLua.PushObject(L, audioEffectCtrlInner);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPttCtrl(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject<QAVContext>(L, 1);
			// The push-to-talk controller is handed to Lua as an object.
			ITMGPTT pttCtrl = qAVContext.GetPttCtrl();
			ToLua.PushObject(L, pttCtrl);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mOpenID(IntPtr L)
	{
		// Declared outside the try so the catch can give ToLua the object that was being indexed.
		// The fixed message covers the case where that object is nil.
		object obj = null;
		int result;
		try
		{
			// ToObject does no type check here. If index 1 holds nil, the cast gives null and
			// reading the field throws, which sends control to the catch; a wrong type fails at
			// the cast instead.
			obj = ToLua.ToObject(L, 1);
			QAVContext qAVContext = (QAVContext)obj;
			string mOpenID = qAVContext.mOpenID;
			// A plain field read, with the string pushed to Lua.
			LuaDLL.lua_pushstring(L, mOpenID);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index mOpenID on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnEnterRoomCompleteEvent(IntPtr L)
	{
		// The getter ignores the stack and reads no context. Every read builds a new EventObject
		// tagged with the delegate type, which Lua-side event syntax works on.
		ToLua.Push(L, new EventObject(typeof(QAVEnterRoomComplete)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnExitRoomCompleteEvent(IntPtr L)
	{
		// Same tag pattern, here for the exit-room delegate type.
		ToLua.Push(L, new EventObject(typeof(QAVExitRoomComplete)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnRoomDisconnectEvent(IntPtr L)
	{
		// Tag for the disconnect delegate type, created new on each read.
		ToLua.Push(L, new EventObject(typeof(QAVRoomDisconnect)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnEndpointsUpdateInfoEvent(IntPtr L)
	{
		// Tag for the endpoints-update delegate type.
		ToLua.Push(L, new EventObject(typeof(QAVEndpointsUpdateInfo)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnRoomTypeChangedEvent(IntPtr L)
	{
		// Tag for the room-type-changed delegate type.
		ToLua.Push(L, new EventObject(typeof(QAVOnRoomTypeChangedEvent)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mOpenID(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Same null handling as the getter: a nil receiver throws on the assignment and ends
			// in the catch with the nil-index message.
			obj = ToLua.ToObject(L, 1);
			QAVContext qAVContext = (QAVContext)obj;
			// The new value is read from index 2 and written straight into the field.
			string mOpenID = ToLua.CheckString(L, 2);
			qAVContext.mOpenID = mOpenID;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index mOpenID on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnEnterRoomCompleteEvent(IntPtr L)
	{
		int result;
		try
		{
			// Unlike the mOpenID accessors, the receiver is checked against QAVContext before use.
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject(L, 1, typeof(QAVContext));
			EventObject eventObject = null;
			// Only userdata is accepted as the value, so assigning a plain Lua function straight
			// to the event is rejected rather than replacing the subscriber list.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				// luaL_throw raises the Lua error, and its result is returned without touching the
				// event.
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.QAVContext.OnEnterRoomCompleteEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.QAVContext'");
				return result;
			}
			// Add subscribes the carried function and Sub unsubscribes it. Any other op falls
			// through with no change and still returns 0.
			if (eventObject.op == EventOp.Add)
			{
				// If the userdata is not an EventObject, or its func is not this delegate type,
				// the cast throws and the catch reports it.
				QAVEnterRoomComplete value = (QAVEnterRoomComplete)eventObject.func;
				qAVContext.OnEnterRoomCompleteEvent += value;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				QAVEnterRoomComplete value2 = (QAVEnterRoomComplete)eventObject.func;
				// Removing a delegate that was never added leaves the event unchanged, as C# -=
				// does for any delegate.
				qAVContext.OnEnterRoomCompleteEvent -= value2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnExitRoomCompleteEvent(IntPtr L)
	{
		int result;
		try
		{
			// Same receiver check as the enter-room setter.
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject(L, 1, typeof(QAVContext));
			EventObject eventObject = null;
			// Non-userdata values are refused, just as for the enter-room event.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.QAVContext.OnExitRoomCompleteEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.QAVContext'");
				return result;
			}
			// Add maps to += and Sub to -=. Other ops change nothing.
			if (eventObject.op == EventOp.Add)
			{
				QAVExitRoomComplete value = (QAVExitRoomComplete)eventObject.func;
				qAVContext.OnExitRoomCompleteEvent += value;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				QAVExitRoomComplete value2 = (QAVExitRoomComplete)eventObject.func;
				qAVContext.OnExitRoomCompleteEvent -= value2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnRoomDisconnectEvent(IntPtr L)
	{
		int result;
		try
		{
			// The receiver must be a QAVContext, or CheckObject raises.
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject(L, 1, typeof(QAVContext));
			EventObject eventObject = null;
			// Only an EventObject-carrying userdata can reach the subscription step.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.QAVContext.OnRoomDisconnectEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.QAVContext'");
				return result;
			}
			// The carried func is cast to QAVRoomDisconnect before it is added or removed, so a
			// mismatched delegate ends in the catch.
			if (eventObject.op == EventOp.Add)
			{
				QAVRoomDisconnect value = (QAVRoomDisconnect)eventObject.func;
				qAVContext.OnRoomDisconnectEvent += value;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				QAVRoomDisconnect value2 = (QAVRoomDisconnect)eventObject.func;
				qAVContext.OnRoomDisconnectEvent -= value2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnEndpointsUpdateInfoEvent(IntPtr L)
	{
		int result;
		try
		{
			// Same validation order: receiver first, then the userdata test, then the op switch.
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject(L, 1, typeof(QAVContext));
			EventObject eventObject = null;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.QAVContext.OnEndpointsUpdateInfoEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.QAVContext'");
				return result;
			}
			// The func is cast to QAVEndpointsUpdateInfo and added or removed according to op.
			if (eventObject.op == EventOp.Add)
			{
				QAVEndpointsUpdateInfo value = (QAVEndpointsUpdateInfo)eventObject.func;
				qAVContext.OnEndpointsUpdateInfoEvent += value;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				QAVEndpointsUpdateInfo value2 = (QAVEndpointsUpdateInfo)eventObject.func;
				qAVContext.OnEndpointsUpdateInfoEvent -= value2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnRoomTypeChangedEvent(IntPtr L)
	{
		int result;
		try
		{
			// Last of the five event setters, and it follows the same steps.
			QAVContext qAVContext = (QAVContext)ToLua.CheckObject(L, 1, typeof(QAVContext));
			EventObject eventObject = null;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.QAVContext.OnRoomTypeChangedEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.QAVContext'");
				return result;
			}
			// The func is applied to OnRoomTypeChangedEvent only for Add or Sub; any other op
			// returns 0 without a change.
			if (eventObject.op == EventOp.Add)
			{
				QAVOnRoomTypeChangedEvent value = (QAVOnRoomTypeChangedEvent)eventObject.func;
				qAVContext.OnRoomTypeChangedEvent += value;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				QAVOnRoomTypeChangedEvent value2 = (QAVOnRoomTypeChangedEvent)eventObject.func;
				qAVContext.OnRoomTypeChangedEvent -= value2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
