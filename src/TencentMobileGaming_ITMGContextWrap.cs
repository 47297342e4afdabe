/*
 * Exposes the ITMGContext type to Lua through ToLua. Register declares the class, its methods, its
 * static integer fields and its events, and every other method is a static callback that Lua
 * invokes with its arguments on the stack. Each method callback checks the exact argument count,
 * takes the context from slot 1, converts the remaining slots to C# values, calls the matching
 * ITMGContext member and pushes any return value. It then reports how many values it pushed. Field
 * accessors read or overwrite the static fields directly. Event accessors hand Lua an EventObject
 * and later apply the add or remove that Lua built from it, and exceptions become Lua errors
 * instead of escaping.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state of its own; every member is a static callback that Register hands to the Lua
/// state.
/// </summary>
public class TencentMobileGaming_ITMGContextWrap
{
	/// <summary>
	/// Must run on a LuaState before Lua code touches ITMGContext; every RegFunction and RegVar
	/// below lands in the class table opened by BeginClass, so they must stay between BeginClass
	/// and EndClass.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Object is given as the base type, so Lua lookups that find nothing in this table fall
		// through to the object binding.
		L.BeginClass(typeof(TencentMobileGaming.ITMGContext), typeof(object), null);
		// GetInstance is the only entry called with a dot and no arguments; the other functions
		// are instance calls made with a colon, so the context arrives in slot 1.
		L.RegFunction("GetInstance", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetInstance));
		L.RegFunction("Poll", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.Poll));
		L.RegFunction("Pause", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.Pause));
		L.RegFunction("Resume", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.Resume));
		L.RegFunction("GetSDKVersion", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetSDKVersion));
		L.RegFunction("SetAppVersion", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.SetAppVersion));
		L.RegFunction("SetLogLevel", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.SetLogLevel));
		L.RegFunction("SetLogPath", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.SetLogPath));
		L.RegFunction("Init", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.Init));
		L.RegFunction("Uninit", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.Uninit));
		L.RegFunction("IsRoomEntered", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.IsRoomEntered));
		L.RegFunction("EnterRoom", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.EnterRoom));
		L.RegFunction("EnterTeamRoom", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.EnterTeamRoom));
		L.RegFunction("ExitRoom", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.ExitRoom));
		L.RegFunction("GetRoom", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetRoom));
		L.RegFunction("GetAudioCtrl", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetAudioCtrl));
		L.RegFunction("GetAudioEffectCtrl", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetAudioEffectCtrl));
		L.RegFunction("GetPttCtrl", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.GetPttCtrl));
		L.RegFunction("SetTestEnv", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.SetTestEnv));
		L.RegFunction("SetRecvMixStreamCount", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.SetRecvMixStreamCount));
		// Lets Lua's tostring print the wrapped context through ToLua's shared helper instead of
		// showing a bare userdata address.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter. These fields are static, so a Lua assignment
		// changes the value for every reader, C# code included.
		L.RegVar("LOG_LEVEL_NONE", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_LOG_LEVEL_NONE), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_LOG_LEVEL_NONE));
		L.RegVar("LOG_LEVEL_ERROR", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_LOG_LEVEL_ERROR), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_LOG_LEVEL_ERROR));
		L.RegVar("LOG_LEVEL_INFO", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_LOG_LEVEL_INFO), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_LOG_LEVEL_INFO));
		L.RegVar("LOG_LEVEL_DEBUG", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_LOG_LEVEL_DEBUG), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_LOG_LEVEL_DEBUG));
		L.RegVar("LOG_LEVEL_VERBOSE", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_LOG_LEVEL_VERBOSE), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_LOG_LEVEL_VERBOSE));
		// Event id fields use the same getter and setter pattern as the log levels, so Lua code
		// comparing against them sees any value a setter stored.
		L.RegVar("EVENT_ID_ENDPOINT_ENTER", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_ENTER), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_ENTER));
		L.RegVar("EVENT_ID_ENDPOINT_EXIT", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_EXIT), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_EXIT));
		L.RegVar("EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO));
		L.RegVar("EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO));
		L.RegVar("EVENT_ID_ENDPOINT_HAS_AUDIO", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_HAS_AUDIO), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_HAS_AUDIO));
		L.RegVar("EVENT_ID_ENDPOINT_NO_AUDIO", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_EVENT_ID_ENDPOINT_NO_AUDIO), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_EVENT_ID_ENDPOINT_NO_AUDIO));
		// Event entries: reading one yields an EventObject, and assigning one goes to the matching
		// set_ callback, which accepts only an EventObject and rejects a plain function.
		L.RegVar("OnEnterRoomCompleteEvent", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_OnEnterRoomCompleteEvent), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_OnEnterRoomCompleteEvent));
		L.RegVar("OnExitRoomCompleteEvent", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_OnExitRoomCompleteEvent), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_OnExitRoomCompleteEvent));
		L.RegVar("OnRoomDisconnectEvent", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_OnRoomDisconnectEvent), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_OnRoomDisconnectEvent));
		L.RegVar("OnEndpointsUpdateInfoEvent", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_OnEndpointsUpdateInfoEvent), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_OnEndpointsUpdateInfoEvent));
		L.RegVar("OnRoomTypeChangedEvent", new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.get_OnRoomTypeChangedEvent), new LuaCSFunction(TencentMobileGaming_ITMGContextWrap.set_OnRoomTypeChangedEvent));
		// Closes the class table; a registration placed after this line would not belong to
		// ITMGContext.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback lets ahead-of-time compiled builds call this static method from the
	/// native Lua runtime; every callback in this class carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstance(IntPtr L)
	{
		int result;
		try
		{
			// Zero arguments are allowed, so a colon call such as ITMGContext:GetInstance() passes
			// the class table as an extra argument and fails this check.
			ToLua.CheckArgsCount(L, 0);
			TencentMobileGaming.ITMGContext o = TencentMobileGaming.ITMGContext.GetInstance();
			// The instance goes to Lua as userdata; Lua passes this same object back as slot 1 in
			// every instance call below.
			ToLua.PushObject(L, o);
			// Tells Lua that one value was pushed, so the call yields exactly one result.
			result = 1;
		}
		catch (Exception e)
		{
			// Turns the C# exception into a Lua error carrying its message, so the failure
			// surfaces in the calling Lua code.
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Poll(IntPtr L)
	{
		int result;
		try
		{
			// The single counted argument is the context itself, so Poll must be called with a
			// colon and no extra arguments.
			ToLua.CheckArgsCount(L, 1);
			// If slot 1 does not hold an ITMGContext, this check fails and the caller gets a Lua
			// error instead of a null context reaching Poll.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			int i = iTMGContext.Poll();
			// Poll's integer status is passed to Lua unchanged; this wrapper does not interpret
			// it.
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Pause(IntPtr L)
	{
		int result;
		try
		{
			// Same single-slot shape as Poll: only the context, taken with a colon call.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			int i = iTMGContext.Pause();
			// The integer from Pause is returned to Lua as is.
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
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
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			// Resume's integer result goes back to Lua unchanged, mirroring Pause.
			int i = iTMGContext.Resume();
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSDKVersion(IntPtr L)
	{
		int result;
		try
		{
			// Only the context is counted; the version text is produced by the instance, not by an
			// argument.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string s = iTMGContext.GetSDKVersion();
			// The version arrives in Lua as an ordinary Lua string.
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAppVersion(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: the context and the version string.
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string appVersion = ToLua.CheckString(L, 2);
			iTMGContext.SetAppVersion(appVersion);
			// Nothing is pushed, so the Lua call returns no values even though the C# call
			// succeeded.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLogLevel(IntPtr L)
	{
		int result;
		try
		{
			// Four slots, read in this order: context, level, encrypt flag, diagnose-log flag. The
			// level may be one of the LOG_LEVEL fields read through this wrapper.
			ToLua.CheckArgsCount(L, 4);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			// luaL_checknumber yields a double and the cast truncates toward zero, so a level of
			// 2.9 becomes 2 and -1.5 becomes -1.
			int num = (int)LuaDLL.luaL_checknumber(L, 2);
			// Slots 3 and 4 are read as booleans; their order must match the encrypt then
			// diagnose-log order of the C# parameters.
			bool bEncrypt = LuaDLL.luaL_checkboolean(L, 3);
			bool bDiagnoseLog = LuaDLL.luaL_checkboolean(L, 4);
			// The call returns nothing here, so the Lua side gets no confirmation beyond the
			// absence of an error.
			iTMGContext.SetLogLevel(num, bEncrypt, bDiagnoseLog);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLogPath(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: the context and the log path string, passed straight to SetLogPath.
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string logPath = ToLua.CheckString(L, 2);
			iTMGContext.SetLogPath(logPath);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		int result;
		try
		{
			// Three slots: the context, then two strings passed to Init in the same order.
			ToLua.CheckArgsCount(L, 3);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string appkey = ToLua.CheckString(L, 2);
			string appOpenID = ToLua.CheckString(L, 3);
			// Init's integer result is pushed so Lua can inspect it.
			int i = iTMGContext.Init(appkey, appOpenID);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Uninit(IntPtr L)
	{
		int result;
		try
		{
			// Only the context is taken; Uninit receives no other argument.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			int i = iTMGContext.Uninit();
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsRoomEntered(IntPtr L)
	{
		int result;
		try
		{
			// Only the context is counted; the answer comes from the instance's own state.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			bool b = iTMGContext.IsRoomEntered();
			// The answer becomes a real Lua boolean, so Lua code can test it directly in an if.
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterRoom(IntPtr L)
	{
		int result;
		try
		{
			// Four slots: context, room id string, room type and auth buffer.
			ToLua.CheckArgsCount(L, 4);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string strRoomID = ToLua.CheckString(L, 2);
			// Slot 3 goes through the non-generic CheckObject with an explicit type, and the cast
			// then yields the ITMGRoomType value handed to EnterRoom.
			TencentMobileGaming.ITMGRoomType roomType = (TencentMobileGaming.ITMGRoomType)ToLua.CheckObject(L, 3, typeof(TencentMobileGaming.ITMGRoomType));
			// Slot 4 is converted into the byte[] auth buffer by CheckByteBuffer.
			byte[] authBuffer = ToLua.CheckByteBuffer(L, 4);
			// The integer result is pushed and the call returns at once. This wrapper adds no
			// waiting for the room to be entered.
			int i = iTMGContext.EnterRoom(strRoomID, roomType, authBuffer);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterTeamRoom(IntPtr L)
	{
		int result;
		try
		{
			// Six slots: the same four as EnterRoom, then two numbers.
			ToLua.CheckArgsCount(L, 6);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			string strRoomID = ToLua.CheckString(L, 2);
			TencentMobileGaming.ITMGRoomType roomType = (TencentMobileGaming.ITMGRoomType)ToLua.CheckObject(L, 3, typeof(TencentMobileGaming.ITMGRoomType));
			byte[] authBuffer = ToLua.CheckByteBuffer(L, 4);
			// Both trailing numbers are truncated to int as in SetLogLevel, so 7.0 becomes 7 and
			// 7.9 also becomes 7.
			int dwRelation = (int)LuaDLL.luaL_checknumber(L, 5);
			int dwAppid = (int)LuaDLL.luaL_checknumber(L, 6);
			// The integer result is returned to Lua, like EnterRoom's.
			int i = iTMGContext.EnterTeamRoom(strRoomID, roomType, authBuffer, dwRelation, dwAppid);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ExitRoom(IntPtr L)
	{
		int result;
		try
		{
			// Only the context; ExitRoom takes no further argument.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			// Returns an integer right away; this wrapper does not wait for the room to be left.
			int i = iTMGContext.ExitRoom();
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRoom(IntPtr L)
	{
		int result;
		try
		{
			// Only the context is needed to fetch the room object.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			TencentMobileGaming.ITMGRoom o = iTMGContext.GetRoom();
			// The room object is pushed as is. Method calls Lua makes on it go to whatever binding
			// its own type has, not to this wrapper.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioCtrl(IntPtr L)
	{
		int result;
		try
		{
			// Only the context; the audio controller comes from the instance.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			TencentMobileGaming.ITMGAudioCtrl o = iTMGContext.GetAudioCtrl();
			// Lua receives the controller object returned by the instance.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAudioEffectCtrl(IntPtr L)
	{
		int result;
		try
		{
			// Same shape as GetAudioCtrl, for the audio effect controller.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			TencentMobileGaming.ITMGAudioEffectCtrl o = iTMGContext.GetAudioEffectCtrl();
			// The effect controller object is pushed for Lua to use directly.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPttCtrl(IntPtr L)
	{
		int result;
		try
		{
			// Same shape again, returning the ITMGPTT object from GetPttCtrl.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			TencentMobileGaming.ITMGPTT o = iTMGContext.GetPttCtrl();
			// The ITMGPTT object goes to Lua as returned.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTestEnv(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: the context and a boolean.
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			// Slot 2 is read as a boolean and passed as SetTestEnv's only argument.
			bool env = LuaDLL.luaL_checkboolean(L, 2);
			// SetTestEnv's integer result is pushed back unchanged.
			int i = iTMGContext.SetTestEnv(env);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRecvMixStreamCount(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: the context and the count.
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject<TencentMobileGaming.ITMGContext>(L, 1);
			// The count is truncated to int, so 3.0 from Lua becomes 3 and 2.5 becomes 2.
			int count = (int)LuaDLL.luaL_checknumber(L, 2);
			// The integer result from SetRecvMixStreamCount is returned to Lua.
			int i = iTMGContext.SetRecvMixStreamCount(count);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LOG_LEVEL_NONE(IntPtr L)
	{
		int result;
		try
		{
			// No argument check and no instance: the getter ignores the stack and pushes the
			// current static value. A value stored by set_LOG_LEVEL_NONE is what Lua reads next.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.LOG_LEVEL_NONE);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LOG_LEVEL_ERROR(IntPtr L)
	{
		int result;
		try
		{
			// Reads the static field each time, so Lua sees any value stored by the matching
			// setter.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.LOG_LEVEL_ERROR);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LOG_LEVEL_INFO(IntPtr L)
	{
		int result;
		try
		{
			// Same live read of a static field as the other level getters.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.LOG_LEVEL_INFO);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LOG_LEVEL_DEBUG(IntPtr L)
	{
		int result;
		try
		{
			// Pushes the field's current value and never a copy taken at registration time.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.LOG_LEVEL_DEBUG);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LOG_LEVEL_VERBOSE(IntPtr L)
	{
		int result;
		try
		{
			// Same pattern: the current static value is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.LOG_LEVEL_VERBOSE);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_ENTER(IntPtr L)
	{
		int result;
		try
		{
			// Event id getters push the live static field, the same way the log level getters do.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_ENTER);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_EXIT(IntPtr L)
	{
		int result;
		try
		{
			// Reads the static field on every access.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_EXIT);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO(IntPtr L)
	{
		int result;
		try
		{
			// Pushes the current static value; a Lua assignment to the field changes what this
			// returns.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO(IntPtr L)
	{
		int result;
		try
		{
			// Same live read as the other event id getters.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_HAS_AUDIO(IntPtr L)
	{
		int result;
		try
		{
			// Returns the field's current value as a Lua integer.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_HAS_AUDIO);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EVENT_ID_ENDPOINT_NO_AUDIO(IntPtr L)
	{
		int result;
		try
		{
			// Live read of the last event id field.
			LuaDLL.lua_pushinteger(L, TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_NO_AUDIO);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnEnterRoomCompleteEvent(IntPtr L)
	{
		// No try/catch and no instance read: each access builds a new EventObject that records
		// only the delegate type. Lua's adding or subtracting of a function on it then supplies
		// the function and the operation before the result is assigned back.
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVEnterRoomComplete)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnExitRoomCompleteEvent(IntPtr L)
	{
		// Fresh EventObject for the exit-room delegate type, used the same way as the enter-room
		// one.
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVExitRoomComplete)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnRoomDisconnectEvent(IntPtr L)
	{
		// A fresh EventObject is created on every read, so keeping one between reads is not
		// needed.
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVRoomDisconnect)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnEndpointsUpdateInfoEvent(IntPtr L)
	{
		// Tags the EventObject with the endpoints-update delegate type so the setter's cast
		// matches it.
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVEndpointsUpdateInfo)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnRoomTypeChangedEvent(IntPtr L)
	{
		// The delegate type recorded here must match the cast in set_OnRoomTypeChangedEvent.
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVOnRoomTypeChangedEvent)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LOG_LEVEL_NONE(IntPtr L)
	{
		int result;
		try
		{
			// Slot 2 holds the new value, and slot 1 is not read. The value is truncated to int,
			// so assigning 4.7 stores 4.
			int lOG_LEVEL_NONE = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.LOG_LEVEL_NONE = lOG_LEVEL_NONE;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LOG_LEVEL_ERROR(IntPtr L)
	{
		int result;
		try
		{
			// Same truncation as the other setters; the new value replaces the static field for
			// all code.
			int lOG_LEVEL_ERROR = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.LOG_LEVEL_ERROR = lOG_LEVEL_ERROR;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LOG_LEVEL_INFO(IntPtr L)
	{
		int result;
		try
		{
			// Writes the static field that get_LOG_LEVEL_INFO reads.
			int lOG_LEVEL_INFO = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.LOG_LEVEL_INFO = lOG_LEVEL_INFO;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LOG_LEVEL_DEBUG(IntPtr L)
	{
		int result;
		try
		{
			// Slot 2 only; the value is truncated, so 3.9 stores 3.
			int lOG_LEVEL_DEBUG = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.LOG_LEVEL_DEBUG = lOG_LEVEL_DEBUG;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LOG_LEVEL_VERBOSE(IntPtr L)
	{
		int result;
		try
		{
			// Writes the static field that get_LOG_LEVEL_VERBOSE reads.
			int lOG_LEVEL_VERBOSE = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.LOG_LEVEL_VERBOSE = lOG_LEVEL_VERBOSE;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_ENTER(IntPtr L)
	{
		int result;
		try
		{
			// Overwrites the static event id, so later comparisons against it use the new number.
			int eVENT_ID_ENDPOINT_ENTER = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_ENTER = eVENT_ID_ENDPOINT_ENTER;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_EXIT(IntPtr L)
	{
		int result;
		try
		{
			// Same pattern as the other event id setters: read slot 2, truncate, store.
			int eVENT_ID_ENDPOINT_EXIT = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_EXIT = eVENT_ID_ENDPOINT_EXIT;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO(IntPtr L)
	{
		int result;
		try
		{
			// Stores the truncated slot 2 value into the static field.
			int eVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO = eVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO(IntPtr L)
	{
		int result;
		try
		{
			// The static field changes for every reader, not just for this Lua state's view.
			int eVENT_ID_ENDPOINT_NO_CAMERA_VIDEO = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO = eVENT_ID_ENDPOINT_NO_CAMERA_VIDEO;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_HAS_AUDIO(IntPtr L)
	{
		int result;
		try
		{
			// Read, truncate and store, as in the other setters.
			int eVENT_ID_ENDPOINT_HAS_AUDIO = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_HAS_AUDIO = eVENT_ID_ENDPOINT_HAS_AUDIO;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EVENT_ID_ENDPOINT_NO_AUDIO(IntPtr L)
	{
		int result;
		try
		{
			// Writes the static field that get_EVENT_ID_ENDPOINT_NO_AUDIO reads.
			int eVENT_ID_ENDPOINT_NO_AUDIO = (int)LuaDLL.luaL_checknumber(L, 2);
			TencentMobileGaming.ITMGContext.EVENT_ID_ENDPOINT_NO_AUDIO = eVENT_ID_ENDPOINT_NO_AUDIO;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnEnterRoomCompleteEvent(IntPtr L)
	{
		int result;
		try
		{
			// Slot 1 must be the instance, because the events are subscribed per object. The
			// non-generic CheckObject is given the type explicitly.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGContext));
			EventObject eventObject = null;
			// Only userdata passes, so assigning a plain function or nil is rejected with the
			// message below. Handlers can only be attached by adding to or subtracting from the
			// value the getter returned.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				// A userdata that is not an EventObject fails this cast, and the catch block
				// reports it.
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGContext.OnEnterRoomCompleteEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGContext'");
				return result;
			}
			// Add subscribes and Sub unsubscribes. Any other op changes nothing and still returns
			// 0.
			if (eventObject.op == EventOp.Add)
			{
				// The EventObject's func must be a QAVEnterRoomComplete delegate; any other type
				// throws InvalidCastException, which the catch below reports.
				TencentMobileGaming.QAVEnterRoomComplete d = (TencentMobileGaming.QAVEnterRoomComplete)eventObject.func;
				iTMGContext.OnEnterRoomCompleteEvent += d;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVEnterRoomComplete d2 = (TencentMobileGaming.QAVEnterRoomComplete)eventObject.func;
				// Removal hands the instance the delegate taken from the EventObject; what happens
				// when that delegate was never added is up to the event's implementation.
				iTMGContext.OnEnterRoomCompleteEvent -= d2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnExitRoomCompleteEvent(IntPtr L)
	{
		int result;
		try
		{
			// Same flow as set_OnEnterRoomCompleteEvent, for the exit-room event on the instance
			// in slot 1.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGContext));
			EventObject eventObject = null;
			// A non-userdata value ends the call with the explanatory Lua error.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGContext.OnExitRoomCompleteEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGContext'");
				return result;
			}
			// Only Add and Sub act; any other op leaves the subscription list as it was.
			if (eventObject.op == EventOp.Add)
			{
				// func must be a QAVExitRoomComplete delegate or the cast fails into the catch
				// block.
				TencentMobileGaming.QAVExitRoomComplete d = (TencentMobileGaming.QAVExitRoomComplete)eventObject.func;
				iTMGContext.OnExitRoomCompleteEvent += d;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVExitRoomComplete d2 = (TencentMobileGaming.QAVExitRoomComplete)eventObject.func;
				iTMGContext.OnExitRoomCompleteEvent -= d2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnRoomDisconnectEvent(IntPtr L)
	{
		int result;
		try
		{
			// Same add or remove flow, for the disconnect event of the instance in slot 1.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGContext));
			EventObject eventObject = null;
			// Rejects direct assignment, as the other event setters do.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGContext.OnRoomDisconnectEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGContext'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				// func must be a QAVRoomDisconnect delegate for this cast to succeed.
				TencentMobileGaming.QAVRoomDisconnect d = (TencentMobileGaming.QAVRoomDisconnect)eventObject.func;
				iTMGContext.OnRoomDisconnectEvent += d;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVRoomDisconnect d2 = (TencentMobileGaming.QAVRoomDisconnect)eventObject.func;
				// Unsubscribes with the delegate carried by the EventObject.
				iTMGContext.OnRoomDisconnectEvent -= d2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnEndpointsUpdateInfoEvent(IntPtr L)
	{
		int result;
		try
		{
			// Same flow for OnEndpointsUpdateInfoEvent on the instance in slot 1.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGContext));
			EventObject eventObject = null;
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGContext.OnEndpointsUpdateInfoEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGContext'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				// The cast requires a QAVEndpointsUpdateInfo delegate; a mismatch is reported as a
				// Lua error.
				TencentMobileGaming.QAVEndpointsUpdateInfo d = (TencentMobileGaming.QAVEndpointsUpdateInfo)eventObject.func;
				iTMGContext.OnEndpointsUpdateInfoEvent += d;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVEndpointsUpdateInfo d2 = (TencentMobileGaming.QAVEndpointsUpdateInfo)eventObject.func;
				// Removes the handler using the delegate carried by the EventObject.
				iTMGContext.OnEndpointsUpdateInfoEvent -= d2;
			}
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnRoomTypeChangedEvent(IntPtr L)
	{
		int result;
		try
		{
			// The instance in slot 1 owns the room-type-changed event being modified.
			TencentMobileGaming.ITMGContext iTMGContext = (TencentMobileGaming.ITMGContext)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGContext));
			EventObject eventObject = null;
			// Only userdata is accepted; anything else hits the error message below.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGContext.OnRoomTypeChangedEvent' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGContext'");
				return result;
			}
			if (eventObject.op == EventOp.Add)
			{
				// func must be a QAVOnRoomTypeChangedEvent delegate, matching the type recorded by
				// get_OnRoomTypeChangedEvent.
				TencentMobileGaming.QAVOnRoomTypeChangedEvent d = (TencentMobileGaming.QAVOnRoomTypeChangedEvent)eventObject.func;
				iTMGContext.OnRoomTypeChangedEvent += d;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVOnRoomTypeChangedEvent d2 = (TencentMobileGaming.QAVOnRoomTypeChangedEvent)eventObject.func;
				iTMGContext.OnRoomTypeChangedEvent -= d2;
			}
			// No value is pushed back; an assignment statement expects no result.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}
}
