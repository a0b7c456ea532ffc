// Stand-in for the Lua binding layer's raw API (LuaDLL), over KeraLua. The check functions throw a
// C# exception instead of raising a Lua error; the wrap's catch hands it to toluaL_exception.
using System;
using KeraLua;

namespace LuaInterface
{
	public static class LuaDLL
	{
		public static int lua_gettop(IntPtr L)
		{
			return Lua.FromIntPtr(L).GetTop();
		}

		public static void lua_pushnumber(IntPtr L, double number)
		{
			Lua.FromIntPtr(L).PushNumber(number);
		}

		public static void lua_pushinteger(IntPtr L, long n)
		{
			Lua.FromIntPtr(L).PushInteger(n);
		}

		public static void lua_pushboolean(IntPtr L, bool value)
		{
			Lua.FromIntPtr(L).PushBoolean(value);
		}

		public static double lua_tonumber(IntPtr L, int idx)
		{
			return Lua.FromIntPtr(L).ToNumber(idx);
		}

		public static double luaL_checknumber(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (!lua.IsNumber(stackPos))
			{
				throw ToLua.ArgError(lua, stackPos, "number");
			}
			return lua.ToNumber(stackPos);
		}

		public static bool luaL_checkboolean(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (lua.Type(stackPos) != LuaType.Boolean)
			{
				throw ToLua.ArgError(lua, stackPos, "boolean");
			}
			return lua.ToBoolean(stackPos);
		}

		// Returns the marker and the message; the function's Lua-side wrapper raises it.
		public static int luaL_throw(IntPtr L, string message)
		{
			Lua lua = Lua.FromIntPtr(L);
			lua.SetTop(0);
			LuaState.Get(L).PushRuntime(lua, "marker");
			lua.PushString(message);
			return 2;
		}

		public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
		{
			return luaL_throw(L, msg ?? e.Message);
		}
	}
}
