/*
 * Exposes the generic Singleton<LuaHelper> to Lua under the name Singleton_LuaHelper, with New,
 * string conversion and a read-only Instance property. Any C# exception is rethrown to Lua as an
 * error.
 */
using System;
using LuaInterface;
using Asset.Script.Core;

public class Asset_Script_Core_Singleton_LuaHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Singleton<LuaHelper>), typeof(object), "Singleton_LuaHelper");
		L.RegFunction("New", new LuaCSFunction(_CreateAsset_Script_Core_Singleton_LuaHelper));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// The null setter makes Instance readable from Lua but not assignable.
		L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateAsset_Script_Core_Singleton_LuaHelper(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only the no-argument form constructs an object. Passing any argument makes New raise
			// a Lua error.
			if (count == 0)
			{
				Singleton<LuaHelper> obj = new Singleton<LuaHelper>();
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Asset.Script.Core.Singleton<LuaHelper>.New");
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
			ToLua.PushObject(L, Singleton<LuaHelper>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
