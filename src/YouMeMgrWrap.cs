/// <summary>
/// Exposes the MonoBehaviour YouMeMgr to Lua through tolua. Register builds a Lua class table whose
/// entries point at the static callbacks below. Each callback checks the argument count, reads the
/// YouMeMgr from stack slot 1 and any further arguments from later slots, calls the matching
/// instance method, and returns how many values it pushed. Each callback that can fail catches
/// exceptions and passes them to toluaL_exception, so a C# failure is reported to Lua. Register
/// must run on a state before Lua code can reach YouMeMgr.Instance or any of these methods.
/// </summary>
public class YouMeMgrWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Registers YouMeMgr with MonoBehaviour as its base type. Every RegFunction and RegVar
		// call up to EndClass adds an entry to this class table.
		L.BeginClass(typeof(YouMeMgr), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetReleaseMicWhenMute", new LuaInterface.LuaCSFunction(SetReleaseMicWhenMute));
		L.RegFunction("OnYouMeInitEvent", new LuaInterface.LuaCSFunction(OnYouMeInitEvent));
		L.RegFunction("OnYouMeCallEvent", new LuaInterface.LuaCSFunction(OnYouMeCallEvent));
		L.RegFunction("OnMemberChangeEvent", new LuaInterface.LuaCSFunction(OnMemberChangeEvent));
		L.RegFunction("OnCommonStatusEvent", new LuaInterface.LuaCSFunction(OnCommonStatusEvent));
		L.RegFunction("JoinRoom", new LuaInterface.LuaCSFunction(JoinRoom));
		L.RegFunction("JoinLiveRoom", new LuaInterface.LuaCSFunction(JoinLiveRoom));
		L.RegFunction("QuitRoom", new LuaInterface.LuaCSFunction(QuitRoom));
		L.RegFunction("OpenMic", new LuaInterface.LuaCSFunction(OpenMic));
		L.RegFunction("CloseMic", new LuaInterface.LuaCSFunction(CloseMic));
		L.RegFunction("OpenSpeaker", new LuaInterface.LuaCSFunction(OpenSpeaker));
		L.RegFunction("CloseSpeaker", new LuaInterface.LuaCSFunction(CloseSpeaker));
		L.RegFunction("Pause", new LuaInterface.LuaCSFunction(Pause));
		L.RegFunction("Resume", new LuaInterface.LuaCSFunction(Resume));
		L.RegFunction("GetMicLevel", new LuaInterface.LuaCSFunction(GetMicLevel));
		L.RegFunction("SetSpeakerVolume", new LuaInterface.LuaCSFunction(SetSpeakerVolume));
		L.RegFunction("GetMemberVoice", new LuaInterface.LuaCSFunction(GetMemberVoice));
		// Lua's __eq metamethod is routed to op_Equality, so comparing two wrapped objects with ==
		// in Lua uses Unity's object equality.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter slot is null, so Instance is read-only from Lua, and get_Instance runs on
		// every read.
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetReleaseMicWhenMute(System.IntPtr L)
	{
		try
		{
			// The count includes the object itself, so Lua must call
			// mgr:SetReleaseMicWhenMute(flag), which fills two slots. Calling
			// mgr.SetReleaseMicWhenMute(flag) passes one value and fails this check.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.SetReleaseMicWhenMute(arg0);
			// Nothing is pushed, so the Lua caller receives no return values.
			return 0;
		}
		catch (System.Exception e)
		{
			// toluaL_exception turns the caught exception into a Lua error, and its return value
			// is passed straight back as this function's result count.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OnYouMeInitEvent(System.IntPtr L)
	{
		try
		{
			// The event entry points share one layout: the manager in slot 1 and a string in slot
			// 2, which is forwarded unchanged.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.OnYouMeInitEvent(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OnYouMeCallEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.OnYouMeCallEvent(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OnMemberChangeEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// As with the other event entry points, no value goes back to Lua.
			obj.OnMemberChangeEvent(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OnCommonStatusEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.OnCommonStatusEvent(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int JoinRoom(System.IntPtr L)
	{
		try
		{
			// Four slots: the manager, two strings and a Lua function. A call that omits the
			// callback fails here, before JoinRoom runs.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			// The callback is handed to JoinRoom as a LuaFunction object; this wrapper never calls
			// it.
			LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
			obj.JoinRoom(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int JoinLiveRoom(System.IntPtr L)
	{
		try
		{
			// Same layout as JoinRoom, with a boolean inserted at slot 4, which moves the callback
			// to slot 5.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			bool arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
			LuaInterface.LuaFunction arg3 = LuaInterface.ToLua.CheckLuaFunction(L, 5);
			obj.JoinLiveRoom(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int QuitRoom(System.IntPtr L)
	{
		try
		{
			// QuitRoom takes only the manager and a callback function.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.QuitRoom(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OpenMic(System.IntPtr L)
	{
		try
		{
			// A count of 1 means only the manager itself. OpenMic, CloseMic, OpenSpeaker,
			// CloseSpeaker, Pause and Resume all share this no-argument shape.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.OpenMic();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CloseMic(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.CloseMic();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OpenSpeaker(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.OpenSpeaker();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CloseSpeaker(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.CloseSpeaker();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Pause(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.Pause();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Resume(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			obj.Resume();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetMicLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			float o = obj.GetMicLevel();
			// The float result becomes a Lua number, and returning 1 tells Lua that one value was
			// pushed.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetSpeakerVolume(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			// luaL_checknumber yields a double, and the cast truncates toward zero. For example, a
			// Lua volume of 7.9 arrives as 7 and -0.5 arrives as 0.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetSpeakerVolume(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetMemberVoice(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			YouMeMgr obj = (YouMeMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(YouMeMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			int o = obj.GetMemberVoice(arg0);
			// The int voice value is pushed as a Lua integer and returned as the single result.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object, so == here is Unity's overloaded
			// operator, under which a destroyed object compares equal to null. An operand of any
			// other type makes the cast throw, and the catch reports the error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			// Unlike the methods, this getter checks no arguments and reads YouMeMgr.Instance on
			// each call. Lua therefore sees the current static value, not one captured at
			// registration.
			LuaInterface.ToLua.Push(L, YouMeMgr.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
