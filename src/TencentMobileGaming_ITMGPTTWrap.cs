/*
 * Exposes the ITMGPTT type to Lua: Register builds a Lua class table whose entries point at the
 * static functions below. Each function reads its arguments off the Lua stack, checks their count
 * and types, forwards the call to an ITMGPTT instance and pushes the integer result back. Lua code
 * gets that instance from GetInstance and passes it as the first argument, the self slot, to every
 * other method. The five On... entries are event fields: reading one yields a new EventObject, and
 * assigning one adds or removes a delegate on the instance. Managed exceptions are turned into Lua
 * errors instead of escaping into native code.
 */
using System;
using LuaInterface;

public class TencentMobileGaming_ITMGPTTWrap
{
	/// <summary>
	/// Everything registered between BeginClass and EndClass lands on the ITMGPTT class table, with
	/// System.Object as its base type. RegFunction entries become callable methods, while RegVar
	/// pairs a getter with a setter so that Lua reads and writes of the On... names run the get_
	/// and set_ functions below.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TencentMobileGaming.ITMGPTT), typeof(System.Object), null);
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("ApplyPTTAuthbuffer", ApplyPTTAuthbuffer);
		L.RegFunction("SetMaxMessageLength", SetMaxMessageLength);
		L.RegFunction("StartRecording", StartRecording);
		L.RegFunction("GetRecordingLevel", GetRecordingLevel);
		L.RegFunction("StopRecording", StopRecording);
		L.RegFunction("CancelRecording", CancelRecording);
		L.RegFunction("UploadRecordedFile", UploadRecordedFile);
		L.RegFunction("DownloadRecordedFile", DownloadRecordedFile);
		L.RegFunction("PlayRecordedFile", PlayRecordedFile);
		L.RegFunction("GetPlayingLevel", GetPlayingLevel);
		L.RegFunction("StopPlayFile", StopPlayFile);
		L.RegFunction("SpeechToText", SpeechToText);
		L.RegFunction("GetFileSize", GetFileSize);
		L.RegFunction("GetVoiceFileDuration", GetVoiceFileDuration);
		// __tostring makes Lua's tostring() on an ITMGPTT value use ToLua's shared formatter.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("OnRecordFileComplete", get_OnRecordFileComplete, set_OnRecordFileComplete);
		L.RegVar("OnUploadFileComplete", get_OnUploadFileComplete, set_OnUploadFileComplete);
		L.RegVar("OnDownloadFileComplete", get_OnDownloadFileComplete, set_OnDownloadFileComplete);
		L.RegVar("OnPlayFileComplete", get_OnPlayFileComplete, set_OnPlayFileComplete);
		L.RegVar("OnSpeechToTextComplete", get_OnSpeechToTextComplete, set_OnSpeechToTextComplete);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static function as one handed to native Lua code, which
	/// ahead-of-time compiled platforms need in order to call back into managed code.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			// Zero arguments means Lua must call this as ITMGPTT.GetInstance() with a dot; a colon
			// call would add a self argument and fail this check.
			ToLua.CheckArgsCount(L, 0);
			
			TencentMobileGaming.ITMGPTT o = TencentMobileGaming.ITMGPTT.GetInstance();
			// The object is pushed as userdata, and the returned 1 tells Lua how many results the
			// function left on the stack.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(Exception e)
		{
			// Converts the managed exception into a Lua error raised in the calling script, so it
			// does not unwind through native code.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ApplyPTTAuthbuffer(IntPtr L)
	{
		try
		{
			// Slot 1 is the instance and slot 2 the buffer, so Lua writes
			// obj:ApplyPTTAuthbuffer(buf); a dot call without obj fails the count check.
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			// Reads slot 2 as a byte array; a value of the wrong type raises a Lua argument error.
			byte[] arg0 = ToLua.CheckByteBuffer(L, 2);
			int o = obj.ApplyPTTAuthbuffer(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetMaxMessageLength(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			// luaL_checknumber returns a double and the cast truncates toward zero, so a Lua value
			// of 12.9 reaches SetMaxMessageLength as 12, and -3.7 as -3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = obj.SetMaxMessageLength(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartRecording(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			// Slot 2 must be a string; it is passed unchanged as the only argument of
			// StartRecording.
			string arg0 = ToLua.CheckString(L, 2);
			int o = obj.StartRecording(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetRecordingLevel(IntPtr L)
	{
		try
		{
			// Only self is expected; the level is whatever integer GetRecordingLevel returns,
			// pushed without scaling.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			int o = obj.GetRecordingLevel();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopRecording(IntPtr L)
	{
		try
		{
			// As with the other forwarding wrappers, the int result goes back to Lua as-is, so the
			// Lua caller interprets any status code.
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			int o = obj.StopRecording();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CancelRecording(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			int o = obj.CancelRecording();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UploadRecordedFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			int o = obj.UploadRecordedFile(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DownloadRecordedFile(IntPtr L)
	{
		try
		{
			// Three arguments: self plus two strings, handed to DownloadRecordedFile in the same
			// order they appear in the Lua call.
			ToLua.CheckArgsCount(L, 3);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			int o = obj.DownloadRecordedFile(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PlayRecordedFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			int o = obj.PlayRecordedFile(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPlayingLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			int o = obj.GetPlayingLevel();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopPlayFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			int o = obj.StopPlayFile();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SpeechToText(IntPtr L)
	{
		try
		{
			// SpeechToText has two overloads, so instead of a fixed CheckArgsCount the stack size
			// picks one: 2 values (self and one string) call the one-argument form, 3 values the
			// two-argument form.
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
				string arg0 = ToLua.CheckString(L, 2);
				int o = obj.SpeechToText(arg0);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
			else if (count == 3)
			{
				// Example: obj:SpeechToText(a, b) puts obj, a and b on the stack, count is 3, and
				// this branch forwards a and b.
				TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
				string arg0 = ToLua.CheckString(L, 2);
				string arg1 = ToLua.CheckString(L, 3);
				int o = obj.SpeechToText(arg0, arg1);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
			else
			{
				// Any other count, such as a dot call with a single string or a call with four
				// values, raises a Lua error naming the method.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: TencentMobileGaming.ITMGPTT.SpeechToText");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFileSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			int o = obj.GetFileSize(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetVoiceFileDuration(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject<TencentMobileGaming.ITMGPTT>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			int o = obj.GetVoiceFileDuration(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reading an event field does not return its delegates; it pushes a new EventObject carrying
	/// only the delegate type, so a Lua expression such as obj.OnRecordFileComplete + f has a typed
	/// object to combine with.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnRecordFileComplete(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVRecordFileCompleteCallback)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnUploadFileComplete(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVUploadFileCompleteCallback)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnDownloadFileComplete(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVDownloadFileCompleteCallback)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnPlayFileComplete(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVPlayFileCompleteCallback)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnSpeechToTextComplete(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(TencentMobileGaming.QAVSpeechToTextCallback)));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnRecordFileComplete(IntPtr L)
	{
		try
		{
			// Uses the non-generic CheckObject with an explicit Type; a value in slot 1 that is
			// not an ITMGPTT raises a Lua error.
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGPTT));
			EventObject op = null;

			// A plain assignment of a function or nil is not userdata and is rejected, matching
			// C#'s rule that code outside the type may only add to or remove from an event.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				// If slot 2 is some other userdata, the cast throws InvalidCastException and the
				// catch below turns it into a Lua error.
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGPTT.OnRecordFileComplete' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGPTT'");
			}

			// An EventObject whose op is neither Add nor Sub matches no branch, and the setter
			// returns 0 without changing the event.
			if (op.op == EventOp.Add)
			{
				// op.func is cast to the exact delegate type; removal with -= only takes effect
				// when the delegate compares equal to one already added, under normal C# delegate
				// equality.
				TencentMobileGaming.QAVRecordFileCompleteCallback ev = (TencentMobileGaming.QAVRecordFileCompleteCallback)op.func;
				obj.OnRecordFileComplete += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVRecordFileCompleteCallback ev = (TencentMobileGaming.QAVRecordFileCompleteCallback)op.func;
				obj.OnRecordFileComplete -= ev;
			}

			// Returns 0 because an assignment leaves no results on the Lua stack.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnUploadFileComplete(IntPtr L)
	{
		try
		{
			// Same add/remove flow as set_OnRecordFileComplete, applied to OnUploadFileComplete
			// with its own delegate type.
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGPTT));
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGPTT.OnUploadFileComplete' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGPTT'");
			}

			if (op.op == EventOp.Add)
			{
				TencentMobileGaming.QAVUploadFileCompleteCallback ev = (TencentMobileGaming.QAVUploadFileCompleteCallback)op.func;
				obj.OnUploadFileComplete += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVUploadFileCompleteCallback ev = (TencentMobileGaming.QAVUploadFileCompleteCallback)op.func;
				obj.OnUploadFileComplete -= ev;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnDownloadFileComplete(IntPtr L)
	{
		try
		{
			// Same add/remove flow as set_OnRecordFileComplete, applied to OnDownloadFileComplete.
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGPTT));
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGPTT.OnDownloadFileComplete' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGPTT'");
			}

			if (op.op == EventOp.Add)
			{
				TencentMobileGaming.QAVDownloadFileCompleteCallback ev = (TencentMobileGaming.QAVDownloadFileCompleteCallback)op.func;
				obj.OnDownloadFileComplete += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVDownloadFileCompleteCallback ev = (TencentMobileGaming.QAVDownloadFileCompleteCallback)op.func;
				obj.OnDownloadFileComplete -= ev;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnPlayFileComplete(IntPtr L)
	{
		try
		{
			// Same add/remove flow as set_OnRecordFileComplete, applied to OnPlayFileComplete.
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGPTT));
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGPTT.OnPlayFileComplete' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGPTT'");
			}

			if (op.op == EventOp.Add)
			{
				TencentMobileGaming.QAVPlayFileCompleteCallback ev = (TencentMobileGaming.QAVPlayFileCompleteCallback)op.func;
				obj.OnPlayFileComplete += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVPlayFileCompleteCallback ev = (TencentMobileGaming.QAVPlayFileCompleteCallback)op.func;
				obj.OnPlayFileComplete -= ev;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnSpeechToTextComplete(IntPtr L)
	{
		try
		{
			// Same add/remove flow as set_OnRecordFileComplete, applied to OnSpeechToTextComplete,
			// whose delegate type is QAVSpeechToTextCallback.
			TencentMobileGaming.ITMGPTT obj = (TencentMobileGaming.ITMGPTT)ToLua.CheckObject(L, 1, typeof(TencentMobileGaming.ITMGPTT));
			EventObject op = null;

			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'TencentMobileGaming.ITMGPTT.OnSpeechToTextComplete' can only appear on the left hand side of += or -= when used outside of the type 'TencentMobileGaming.ITMGPTT'");
			}

			if (op.op == EventOp.Add)
			{
				TencentMobileGaming.QAVSpeechToTextCallback ev = (TencentMobileGaming.QAVSpeechToTextCallback)op.func;
				obj.OnSpeechToTextComplete += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				TencentMobileGaming.QAVSpeechToTextCallback ev = (TencentMobileGaming.QAVSpeechToTextCallback)op.func;
				obj.OnSpeechToTextComplete -= ev;
			}

			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
