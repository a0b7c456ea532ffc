/// <summary>
/// Exposes DayNightMgr to Lua through the tolua binding layer. Register declares the class as a
/// MonoBehaviour subtype with three methods, an equality and a tostring metamethod, and an Instance
/// property. Each callback reads its arguments from the Lua stack by position, calls the matching
/// DayNightMgr member and returns the number of values it pushed. Exceptions are passed to
/// toluaL_exception, whose result becomes the return value.
/// </summary>
public class DayNightMgrWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(DayNightMgr), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Switch", new LuaInterface.LuaCSFunction(Switch));
		L.RegFunction("SetParams", new LuaInterface.LuaCSFunction(SetParams));
		L.RegFunction("ResetParams", new LuaInterface.LuaCSFunction(ResetParams));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter is null, so Lua scripts can read Instance but not assign it.
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Switch(System.IntPtr L)
	{
		try
		{
			// Six slots, because slot 1 is the manager itself in a colon call such as
			// mgr:Switch(f1, f2, f3, a, b).
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			DayNightMgr obj = (DayNightMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(DayNightMgr));
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
			// luaL_checknumber yields a double, so the cast narrows it to float before it reaches
			// Switch.
			float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			float arg4 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
			obj.Switch(arg0, arg1, arg2, arg3, arg4);
			// Returning 0 tells Lua that no result was pushed.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetParams(System.IntPtr L)
	{
		try
		{
			// Three slots: the manager plus the two numbers.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			DayNightMgr obj = (DayNightMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(DayNightMgr));
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetParams(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ResetParams(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DayNightMgr obj = (DayNightMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(DayNightMgr));
			obj.ResetParams();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject rather than CheckObject lets either operand be any object, and the
			// comparison uses UnityEngine.Object's overloaded ==, which treats a destroyed object
			// as equal to null.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			// The static Instance is read, so no self argument is checked.
			LuaInterface.ToLua.Push(L, DayNightMgr.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
