/*
 * Exposes CountDownMgr, a MonoBehaviour, to Lua with countdown creation and removal, equality and
 * string metamethods, and a read-only Instance property. CreateCountDown is overloaded in C#, so
 * its callback chooses the overload from the argument count and types. The integer that overload
 * returns is pushed back to Lua. RemoveCountDown takes an integer id and a flag. Each callback
 * turns C# exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class CountDownMgrWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CountDownMgr), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("CreateCountDown", new LuaCSFunction(CountDownMgrWrap.CreateCountDown));
		L.RegFunction("RemoveCountDown", new LuaCSFunction(CountDownMgrWrap.RemoveCountDown));
		L.RegFunction("__eq", new LuaCSFunction(CountDownMgrWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("Instance", new LuaCSFunction(CountDownMgrWrap.get_Instance), null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int CreateCountDown(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Three arguments select the overload with a total time and one callback. The types
			// are checked first, so the unchecked lua_tonumber and ToLuaFunction reads below
			// depend on this test.
			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(CountDownMgr), typeof(float), typeof(LuaFunction)))
			{
				CountDownMgr obj = (CountDownMgr)ToLua.ToObject(L, 1);
				// The Lua number is a double and is narrowed to float here.
				float totalTime = (float)LuaDLL.lua_tonumber(L, 2);
				LuaFunction func = ToLua.ToLuaFunction(L, 3);
				int o = obj.CreateCountDown(totalTime, func);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(CountDownMgr), typeof(float), typeof(float), typeof(LuaFunction)))
			{
				CountDownMgr obj = (CountDownMgr)ToLua.ToObject(L, 1);
				float totalTime = (float)LuaDLL.lua_tonumber(L, 2);
				float intevralTime = (float)LuaDLL.lua_tonumber(L, 3);
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				int o = obj.CreateCountDown(totalTime, intevralTime, func);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(CountDownMgr), typeof(float), typeof(float), typeof(LuaFunction), typeof(LuaFunction)))
			{
				// With five arguments, both the fourth and fifth values must be LuaFunctions. They
				// are passed as func and endFunc in that order.
				CountDownMgr obj = (CountDownMgr)ToLua.ToObject(L, 1);
				float totalTime = (float)LuaDLL.lua_tonumber(L, 2);
				float intevralTime = (float)LuaDLL.lua_tonumber(L, 3);
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				LuaFunction endFunc = ToLua.ToLuaFunction(L, 5);
				int o = obj.CreateCountDown(totalTime, intevralTime, func, endFunc);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
			// Any other count falls through to this Lua error. So does a matching count with wrong
			// types, such as a string as total time.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: CountDownMgr.CreateCountDown");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int RemoveCountDown(IntPtr L)
	{
		try
		{
			// Exactly three values are needed: self, a number truncated to an int id (2.7 gives
			// 2), and a boolean.
			ToLua.CheckArgsCount(L, 3);
			CountDownMgr countDownMgr = (CountDownMgr)ToLua.CheckObject(L, 1, typeof(CountDownMgr));
			int countDownId = (int)LuaDLL.luaL_checknumber(L, 2);
			bool isStop = LuaDLL.luaL_checkboolean(L, 3);
			countDownMgr.RemoveCountDown(countDownId, isStop);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, CountDownMgr.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
