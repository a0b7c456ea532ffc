/*
 * Exposes AnimationMgr to Lua as a class based on MonoBehaviour, with PlayAni, GetAniTime, and
 * equality and string metamethods. Register must run on a LuaState before Lua can call these. Each
 * callback reads its arguments from the Lua stack, calls the C# object and returns how many values
 * it pushed.
 */
using System;
using LuaInterface;

public class AnimationMgrWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AnimationMgr), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("PlayAni", new LuaCSFunction(AnimationMgrWrap.PlayAni));
		L.RegFunction("GetAniTime", new LuaCSFunction(AnimationMgrWrap.GetAniTime));
		L.RegFunction("__eq", new LuaCSFunction(AnimationMgrWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int PlayAni(IntPtr L)
	{
		try
		{
			// Exactly two values are required, the AnimationMgr as self and then the animation
			// name. Any other count raises a Lua error.
			ToLua.CheckArgsCount(L, 2);
			AnimationMgr animationMgr = (AnimationMgr)ToLua.CheckObject(L, 1, typeof(AnimationMgr));
			string aniName = ToLua.CheckString(L, 2);
			animationMgr.PlayAni(aniName);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetAniTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AnimationMgr animationMgr = (AnimationMgr)ToLua.CheckObject(L, 1, typeof(AnimationMgr));
			string aniName = ToLua.CheckString(L, 2);
			float aniTime = animationMgr.GetAniTime(aniName);
			LuaDLL.lua_pushnumber(L, aniTime);
			return 1;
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
			// This uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal
			// to null.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
