// Stand-in for the Lua binding layer's conversions (ToLua, TypeChecker), over KeraLua: objects as
// userdata, Vector2/Vector3 as {x=,y=,z=} tables. A bad argument throws a C# exception.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
	public static class ToLua
	{
		internal static Exception ArgError(Lua lua, int pos, string expected)
		{
			return new ArgumentException("bad argument #" + pos + " (" + expected + " expected, got " + lua.TypeName(pos) + ")");
		}

		public static void CheckArgsCount(IntPtr L, int count)
		{
			int top = LuaDLL.lua_gettop(L);
			if (top != count)
			{
				throw new ArgumentException("wrong number of arguments: expected " + count + ", got " + top);
			}
		}

		public static object ToObject(IntPtr L, int stackPos)
		{
			return LuaState.Get(L).ToObject(Lua.FromIntPtr(L), stackPos);
		}

		public static object CheckObject(IntPtr L, int stackPos, Type type)
		{
			object obj = ToObject(L, stackPos);
			if (!type.IsInstanceOfType(obj))
			{
				throw ArgError(Lua.FromIntPtr(L), stackPos, type.Name);
			}
			return obj;
		}

		// nil gives null, as the binding layer does.
		public static string CheckString(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (lua.IsNil(stackPos))
			{
				return null;
			}
			if (!lua.IsStringOrNumber(stackPos))
			{
				throw ArgError(lua, stackPos, "string");
			}
			return lua.ToString(stackPos, false);
		}

		public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			return lua.IsFunction(stackPos) ? (LuaFunction)LuaState.Get(L).ToVar(lua, stackPos) : null;
		}

		public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
		{
			LuaFunction func = ToLuaFunction(L, stackPos);
			if (func == null)
			{
				throw ArgError(Lua.FromIntPtr(L), stackPos, "function");
			}
			return func;
		}

		public static void PushObject(IntPtr L, object obj)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (obj == null)
			{
				lua.PushNil();
				return;
			}
			LuaState.Get(L).PushObject(lua, obj);
		}

		// A destroyed object reaches Lua as nil.
		public static void Push(IntPtr L, UnityEngine.Object obj)
		{
			PushObject(L, obj == null ? null : obj);
		}

		public static void Push(IntPtr L, Vector2 v)
		{
			Lua lua = Lua.FromIntPtr(L);
			lua.CreateTable(0, 2);
			lua.PushNumber(v.x);
			lua.SetField(-2, "x");
			lua.PushNumber(v.y);
			lua.SetField(-2, "y");
		}

		public static void Push(IntPtr L, Vector3[] array)
		{
			Lua lua = Lua.FromIntPtr(L);
			lua.CreateTable(array.Length, 0);
			for (int i = 0; i < array.Length; i++)
			{
				lua.CreateTable(0, 3);
				lua.PushNumber(array[i].x);
				lua.SetField(-2, "x");
				lua.PushNumber(array[i].y);
				lua.SetField(-2, "y");
				lua.PushNumber(array[i].z);
				lua.SetField(-2, "z");
				lua.RawSetInteger(-2, i + 1);
			}
		}

		static float Field(Lua lua, int table, string key)
		{
			lua.GetField(table, key);
			float f = (float)lua.ToNumber(-1);
			lua.Pop(1);
			return f;
		}

		public static Vector2 ToVector2(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (!lua.IsTable(stackPos))
			{
				throw ArgError(lua, stackPos, "Vector2");
			}
			stackPos = lua.AbsIndex(stackPos);
			return new Vector2(Field(lua, stackPos, "x"), Field(lua, stackPos, "y"));
		}

		public static T[] CheckObjectArray<T>(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (!lua.IsTable(stackPos))
			{
				throw ArgError(lua, stackPos, typeof(T).Name + "[]");
			}
			stackPos = lua.AbsIndex(stackPos);
			T[] array = new T[lua.RawLen(stackPos)];
			for (int i = 0; i < array.Length; i++)
			{
				lua.RawGetInteger(stackPos, i + 1);
				int top = lua.GetTop();
				array[i] = typeof(T) == typeof(Vector3)
					? (T)(object)new Vector3(Field(lua, top, "x"), Field(lua, top, "y"), Field(lua, top, "z"))
					: (T)ToObject(L, top);
				lua.Pop(1);
			}
			return array;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int op_ToString(IntPtr L)
		{
			try
			{
				object obj = ToObject(L, 1);
				Lua.FromIntPtr(L).PushString(obj == null ? "nil" : obj.ToString());
				return 1;
			}
			catch (Exception e)
			{
				return LuaDLL.toluaL_exception(L, e, null);
			}
		}
	}

	public static class TypeChecker
	{
		// Whether the values from begin on fit the types: float as a number, LuaFunction as a
		// function or nil, a class as its object or nil.
		public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
		{
			Lua lua = Lua.FromIntPtr(L);
			for (int i = 0; i < types.Length; i++)
			{
				int pos = begin + i;
				Type t = types[i];
				LuaType lt = lua.Type(pos);
				bool ok;
				if (t == typeof(float))
				{
					ok = lt == LuaType.Number;
				}
				else if (t == typeof(LuaFunction))
				{
					ok = lt == LuaType.Function || lt == LuaType.Nil;
				}
				else
				{
					ok = lt == LuaType.Nil || t.IsInstanceOfType(ToLua.ToObject(L, pos));
				}
				if (!ok)
				{
					return false;
				}
			}
			return true;
		}
	}
}
