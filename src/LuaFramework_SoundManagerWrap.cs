/*
 * Exposes the SoundManager class to Lua scripts through ToLua bindings. Register declares the
 * class and its base Manager, then maps each Lua-visible name to a static callback. Each callback
 * reads its arguments from fixed Lua stack slots and checks their types. It then calls the
 * matching SoundManager member and returns how many values it pushed back to Lua. Any exception
 * thrown while reading arguments or running the call is handed to toluaL_exception instead of
 * escaping into native code.
 */
using System;
using LuaInterface;

public class LuaFramework_SoundManagerWrap
{
	/// <summary>
	/// Must run between other class registrations on the same LuaState, because BeginClass opens a
	/// class scope that EndClass closes. Every RegFunction or RegVar between them attaches to that
	/// class.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing Manager as the base type lets Lua look up members not listed here on the base
		// class's binding. The null argument means no extra attribute table is supplied.
		L.BeginClass(typeof(LuaFramework.SoundManager), typeof(Manager), null);
		L.RegFunction("LaunchInitialize", new LuaCSFunction(LuaFramework_SoundManagerWrap.LaunchInitialize));
		L.RegFunction("PlayBgWithSoundName", new LuaCSFunction(LuaFramework_SoundManagerWrap.PlayBgWithSoundName));
		L.RegFunction("PlayBgWithSoundNames", new LuaCSFunction(LuaFramework_SoundManagerWrap.PlayBgWithSoundNames));
		L.RegFunction("StopBackGroundSound", new LuaCSFunction(LuaFramework_SoundManagerWrap.StopBackGroundSound));
		L.RegFunction("PlayEffect", new LuaCSFunction(LuaFramework_SoundManagerWrap.PlayEffect));
		L.RegFunction("StopEffect", new LuaCSFunction(LuaFramework_SoundManagerWrap.StopEffect));
		L.RegFunction("Check", new LuaCSFunction(LuaFramework_SoundManagerWrap.Check));
		L.RegFunction("AudioCrossFadeIn", new LuaCSFunction(LuaFramework_SoundManagerWrap.AudioCrossFadeIn));
		L.RegFunction("AudioCrossFadeOut", new LuaCSFunction(LuaFramework_SoundManagerWrap.AudioCrossFadeOut));
		L.RegFunction("pauseBackgroundMusic", new LuaCSFunction(LuaFramework_SoundManagerWrap.pauseBackgroundMusic));
		L.RegFunction("resumeBackgroundMusic", new LuaCSFunction(LuaFramework_SoundManagerWrap.resumeBackgroundMusic));
		L.RegFunction("backgroundMusicVolume", new LuaCSFunction(LuaFramework_SoundManagerWrap.backgroundMusicVolume));
		// Lua's __eq metamethod routes `a == b` between two wrapped objects to op_Equality below,
		// instead of comparing userdata identity.
		L.RegFunction("__eq", new LuaCSFunction(LuaFramework_SoundManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter. Reading `SoundManager.GameSoundEffectOn` in Lua
		// calls get_GameSoundEffectOn, and assigning to it calls set_GameSoundEffectOn.
		L.RegVar("GameSoundEffectOn", new LuaCSFunction(LuaFramework_SoundManagerWrap.get_GameSoundEffectOn), new LuaCSFunction(LuaFramework_SoundManagerWrap.set_GameSoundEffectOn));
		L.RegVar("GameMusicOn", new LuaCSFunction(LuaFramework_SoundManagerWrap.get_GameMusicOn), new LuaCSFunction(LuaFramework_SoundManagerWrap.set_GameMusicOn));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets AOT-compiled runtimes hand this static method to native Lua as a C
	/// function pointer. The int return is the number of values left on the Lua stack as results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LaunchInitialize(IntPtr L)
	{
		int result;
		try
		{
			// The count includes the receiver, so a Lua call `sm:LaunchInitialize()` passes
			// exactly one argument. A plain `sm.LaunchInitialize()` without a receiver fails this
			// check.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.LaunchInitialize();
			result = 0;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the C# exception into a Lua error. Its return value is passed
			// straight back to the Lua runtime.
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayBgWithSoundName(IntPtr L)
	{
		int result;
		try
		{
			// Four slots: receiver, sound name, callback and a start value. For example,
			// `sm:PlayBgWithSoundName("bg", fn, 0)` fills slots 1 to 4 in that order.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			string soundName = ToLua.CheckString(L, 2);
			// The Lua function in slot 3 is converted to a C# Callback delegate, so SoundManager
			// can call back into Lua later.
			Callback arg = ToLua.CheckDelegate<Callback>(L, 3);
			// luaL_checknumber yields a double, and the cast to float drops precision beyond float
			// range. A non-number in slot 4 raises a Lua error.
			float beginIndex = (float)LuaDLL.luaL_checknumber(L, 4);
			soundManager.PlayBgWithSoundName(soundName, arg, beginIndex);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayBgWithSoundNames(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			// Slots 2 and 3 must be Lua arrays. The names become a string[] and the restart points
			// become an int[], so their element types are checked here before PlayBgWithSoundNames
			// runs.
			string[] soundNames = ToLua.CheckStringArray(L, 2);
			int[] restartPoints = ToLua.CheckNumberArray<int>(L, 3);
			float beginIndex = (float)LuaDLL.luaL_checknumber(L, 4);
			soundManager.PlayBgWithSoundNames(soundNames, restartPoints, beginIndex);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopBackGroundSound(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.StopBackGroundSound();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			string soundName = ToLua.CheckString(L, 2);
			float volume = (float)LuaDLL.luaL_checknumber(L, 3);
			// luaL_checkboolean requires a real boolean in slot 4, so passing nil or omitting the
			// flag fails both this check and the argument count.
			bool loop = LuaDLL.luaL_checkboolean(L, 4);
			soundManager.PlayEffect(soundName, volume, loop);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopEffect(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.StopEffect();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Check(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.Check();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AudioCrossFadeIn(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			// Unlike slot 1, these slots use the non-generic CheckObject with an explicit Unity
			// type. The source in slot 2 and the clip in slot 3 must be wrapped Unity objects of
			// those types.
			UnityEngine.AudioSource audioSource = (UnityEngine.AudioSource)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioSource));
			UnityEngine.AudioClip clip = (UnityEngine.AudioClip)ToLua.CheckObject(L, 3, typeof(UnityEngine.AudioClip));
			float volume = (float)LuaDLL.luaL_checknumber(L, 4);
			float time = (float)LuaDLL.luaL_checknumber(L, 5);
			soundManager.AudioCrossFadeIn(audioSource, clip, volume, time);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AudioCrossFadeOut(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			UnityEngine.AudioSource audioSource = (UnityEngine.AudioSource)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioSource));
			float volume = (float)LuaDLL.luaL_checknumber(L, 3);
			float time = (float)LuaDLL.luaL_checknumber(L, 4);
			// Argument order differs from AudioCrossFadeIn: there is no clip, and the fifth slot
			// is the boolean release flag rather than a time.
			bool finalRelease = LuaDLL.luaL_checkboolean(L, 5);
			soundManager.AudioCrossFadeOut(audioSource, volume, time, finalRelease);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int pauseBackgroundMusic(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.pauseBackgroundMusic();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int resumeBackgroundMusic(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.resumeBackgroundMusic();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int backgroundMusicVolume(IntPtr L)
	{
		int result;
		try
		{
			// Two slots: receiver and the new background volume as a number.
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			float volume = (float)LuaDLL.luaL_checknumber(L, 2);
			soundManager.backgroundMusicVolume(volume);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does not type-check, so either side may be nil. A value that is not a
			// UnityEngine.Object throws on the cast, which the catch turns into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Both operands are typed as UnityEngine.Object, so Unity's overloaded == is used.
			// That overload also reports a destroyed object as equal to null.
			bool flag = x == y;
			LuaDLL.lua_pushboolean(L, flag);
			// Exactly one result, the boolean pushed above, is returned to Lua.
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GameSoundEffectOn(IntPtr L)
	{
		int result;
		try
		{
			// The property is read statically, so no receiver is checked and any slot-1 value is
			// ignored; every instance and the class share one value.
			LuaDLL.lua_pushboolean(L, LuaFramework.SoundManager.GameSoundEffectOn);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GameMusicOn(IntPtr L)
	{
		int result;
		try
		{
			LuaDLL.lua_pushboolean(L, LuaFramework.SoundManager.GameMusicOn);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GameSoundEffectOn(IntPtr L)
	{
		int result;
		try
		{
			// For a field assignment, ToLua places the target in slot 1 and the assigned value in
			// slot 2. Only slot 2 is read here, because the property is static.
			bool gameSoundEffectOn = LuaDLL.luaL_checkboolean(L, 2);
			LuaFramework.SoundManager.GameSoundEffectOn = gameSoundEffectOn;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GameMusicOn(IntPtr L)
	{
		int result;
		try
		{
			// The same slot rule as set_GameSoundEffectOn applies, and assigning a non-boolean
			// raises a Lua error instead of changing GameMusicOn.
			bool gameMusicOn = LuaDLL.luaL_checkboolean(L, 2);
			LuaFramework.SoundManager.GameMusicOn = gameMusicOn;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
