/*
 * Exposes the GVoiceMgr MonoBehaviour to Lua through the tolua binding layer. Register builds the
 * class table once, mapping each Lua name to a static C# function and adding an equality
 * metamethod, a string conversion and a read-only Instance property. Each function follows the
 * same path: check the argument count, read self and any arguments off the Lua stack, forward to
 * the real GVoiceMgr method, then push any result. Exceptions are caught and handed back to Lua as
 * errors.
 */
using System;
using LuaInterface;

public class GVoiceMgrWrap
{
	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the base type lets Lua reach members inherited from the Unity
		// base class; all registrations must sit between BeginClass and EndClass.
		L.BeginClass(typeof(GVoiceMgr), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("JoinRoom", new LuaCSFunction(JoinRoom));
		L.RegFunction("JoinNationalRoom", new LuaCSFunction(JoinNationalRoom));
		L.RegFunction("QuitRoom", new LuaCSFunction(QuitRoom));
		L.RegFunction("OpenMic", new LuaCSFunction(OpenMic));
		L.RegFunction("CloseMic", new LuaCSFunction(CloseMic));
		L.RegFunction("OpenSpeaker", new LuaCSFunction(OpenSpeaker));
		L.RegFunction("CloseSpeaker", new LuaCSFunction(CloseSpeaker));
		L.RegFunction("Pause", new LuaCSFunction(Pause));
		L.RegFunction("Resume", new LuaCSFunction(Resume));
		L.RegFunction("GetMicLevel", new LuaCSFunction(GetMicLevel));
		L.RegFunction("GetSpeakerLevel", new LuaCSFunction(GetSpeakerLevel));
		L.RegFunction("SetSpeakerVolume", new LuaCSFunction(SetSpeakerVolume));
		L.RegFunction("TestMic", new LuaCSFunction(TestMic));
		L.RegFunction("GetMemberVoice", new LuaCSFunction(GetMemberVoice));
		L.RegFunction("GetMyMemberID", new LuaCSFunction(GetMyMemberID));
		// Lua calls __eq when comparing two userdata, so == in Lua follows Unity's object equality
		// and not raw reference identity.
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// The setter is null, so Lua can read Instance but any assignment to it has no C# target.
		L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, which ahead-of-time compiled builds
	/// need before a static method can be handed to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int JoinRoom(IntPtr L)
	{
		try
		{
			// The count includes self: a Lua call such as mgr:JoinRoom(name, cb) puts mgr at index
			// 1, the string at 2 and the function at 3, so exactly 3 arguments are required.
			ToLua.CheckArgsCount(L, 3);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.String arg0 = ToLua.CheckString(L, 2);
			// The Lua function is passed through as a LuaFunction reference, and GVoiceMgr decides
			// when to invoke it.
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.JoinRoom(arg0, arg1);
			// The return value is how many results were pushed onto the Lua stack; zero means the
			// Lua call yields nothing.
			return 0;
		}
		catch (Exception e)
		{
			// Converting the exception to a Lua error keeps a managed exception from unwinding
			// through the native Lua frames.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int JoinNationalRoom(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.String arg0 = ToLua.CheckString(L, 2);
			LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.JoinNationalRoom(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QuitRoom(IntPtr L)
	{
		try
		{
			// Methods with no parameters still require one argument, the GVoiceMgr instance used
			// as self.
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.QuitRoom();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenMic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.OpenMic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CloseMic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.CloseMic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenSpeaker(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.OpenSpeaker();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CloseSpeaker(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.CloseSpeaker();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Pause(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.Pause();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Resume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			obj.Resume();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMicLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.Single o = obj.GetMicLevel();
			// The float level reaches Lua as an ordinary number, while the integer getters below
			// use lua_pushinteger.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpeakerLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.Int32 o = obj.GetSpeakerLevel();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpeakerVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			// Lua numbers arrive as doubles and the cast truncates toward zero, so 7.9 becomes 7
			// and -2.5 becomes -2 before reaching SetSpeakerVolume.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetSpeakerVolume(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TestMic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.Boolean o = obj.TestMic();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMemberVoice(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			// The member id goes through the same truncating cast, so a fractional id from Lua
			// silently drops its fraction.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 o = obj.GetMemberVoice(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMyMemberID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GVoiceMgr obj = (GVoiceMgr)ToLua.CheckObject(L, 1, typeof(GVoiceMgr));
			System.Int32 o = obj.GetMyMemberID();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does not check the type here; if either operand is not a UnityEngine.Object
			// the cast throws and the catch below reports it to Lua.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == is used, which treats a destroyed object as equal to null.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// The cast to UnityEngine.Object picks the Push overload for Unity objects, so Lua
			// gets the same userdata handling as other engine objects.
			ToLua.Push(L, (UnityEngine.Object)GVoiceMgr.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
