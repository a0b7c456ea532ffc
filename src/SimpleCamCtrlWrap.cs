/*
 * Exposes the SimpleCamCtrl component to Lua scripts through ToLua. Register must be called with a
 * LuaState before Lua code can use these members. It binds equality and tostring metamethods and
 * pairs each of six fields with a getter and setter callback. Every callback reads the target
 * object from Lua stack slot 1; setters also read the new value from slot 2. Each callback returns
 * how many values it pushed: 1 for getters, 0 for setters. Exceptions are turned into Lua errors
 * by toluaL_exception instead of propagating into native code.
 */
using System;
using LuaInterface;
using UnityEngine;
public class SimpleCamCtrlWrap
{
	public static void Register(LuaState L)
	{
		// Registers SimpleCamCtrl with MonoBehaviour as its base type. Every RegFunction and
		// RegVar call up to EndClass attaches to this class, so EndClass must come last.
		L.BeginClass(typeof(SimpleCamCtrl), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("degrees", get_degrees, set_degrees);
		L.RegVar("DragSpeed", get_DragSpeed, set_DragSpeed);
		L.RegVar("BackSpeed", get_BackSpeed, set_BackSpeed);
		L.RegVar("BackDelay", get_BackDelay, set_BackDelay);
		L.RegVar("starX", get_starX, set_starX);
		L.RegVar("starY", get_starY, set_starY);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks this static method as a callback that native Lua code can invoke, which
	/// AOT-compiled platforms need.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Throws unless exactly two arguments are on the stack; the catch below reports that
			// as a Lua error.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, not plain reference comparison. For
			// example, comparing a destroyed component with nil yields true.
			bool o = obj == obj2;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			// Converts the exception into a Lua error; the callback returns whatever
			// toluaL_exception returns.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_degrees(IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil receiver from other failures.
		// If slot 1 holds nil, the cast gives null and reading the field throws, and o == null
		// picks the nil-specific message.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			UnityEngine.Vector2 ret = self.degrees;
			// Vector2 is pushed through ToLua.Push, not lua_pushnumber, because it is a struct
			// with two components.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index degrees on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_DragSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single ret = self.DragSpeed;
			// The float is widened to a Lua number; return 1 tells Lua one result is on the stack.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index DragSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BackSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single ret = self.BackSpeed;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BackSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BackDelay(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single ret = self.BackDelay;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BackDelay on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_starX(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single ret = self.starX;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index starX on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_starY(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single ret = self.starY;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index starY on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_degrees(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			// ToVector2 converts the Lua value in slot 2 into a Vector2 before assignment.
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			self.degrees = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index degrees on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_DragSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			// luaL_checknumber rejects a non-number second argument. The double it returns is
			// narrowed to float, so 0.1 is stored as the nearest float value.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.DragSpeed = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index DragSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BackSpeed(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			// The same check-and-narrow step as DragSpeed applies here and in the remaining
			// setters.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.BackSpeed = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BackSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BackDelay(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.BackDelay = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BackDelay on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_starX(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.starX = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index starX on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_starY(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			SimpleCamCtrl self = (SimpleCamCtrl)o;
			// Returning 0 means the setter leaves no results on the Lua stack.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			self.starY = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index starY on a nil value" : e.Message);
		}
	}
}
