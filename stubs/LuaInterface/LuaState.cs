// Stand-in for the Lua binding layer the wraps are written against (LuaInterface), over KeraLua's
// real Lua 5.4. C# objects are userdata whose metatable is their class table; a registered
// function never raises a Lua error itself: it returns a marker that its Lua-side wrapper raises.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;
using NativeFunction = KeraLua.LuaFunction;

namespace LuaInterface
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int LuaCSFunction(IntPtr L);

	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public class LuaState
	{
		// Classes, the error marker and the wrapper, made once in every state.
		const string Runtime = @"
local marker = {}
local function check(first, ...)
	if rawequal(first, marker) then error((...), 2) end
	return first, ...
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
local function lookup(cls, k, self)
	repeat
		local v = rawget(cls, k)
		if v ~= nil then return v end
		local meta = getmetatable(cls)
		local get = meta.get[k]
		if get then return get(self) end
		cls = meta.base
	until cls == nil
end
local function assign(cls, k, self, v)
	repeat
		local meta = getmetatable(cls)
		local set = meta.set[k]
		if set then return set(self, v) end
		cls = meta.base
	until cls == nil
	error('field or property ' .. tostring(k) .. ' does not exist', 2)
end
local function newclass(base)
	local cls, meta = {}, {base = base, get = {}, set = {}}
	cls.__index = function(self, k) return lookup(cls, k, self) end
	cls.__newindex = function(self, k, v) return assign(cls, k, self, v) end
	meta.__index = cls.__index
	meta.__newindex = cls.__newindex
	return setmetatable(cls, meta)
end
local function regvar(cls, name, get, set)
	local meta = getmetatable(cls)
	meta.get[name] = get and wrap(get)
	meta.set[name] = set and wrap(set)
end
return {marker = marker, wrap = wrap, newclass = newclass, regvar = regvar, cache = {}}";

		static readonly Dictionary<IntPtr, LuaState> s_States = new Dictionary<IntPtr, LuaState>();
		// Delegates handed to native code stay alive as long as the process.
		static readonly List<Delegate> s_Pinned = new List<Delegate>();

		internal readonly Lua m_Lua;
		readonly int m_Runtime;
		readonly Dictionary<Type, int> m_Classes = new Dictionary<Type, int>();
		readonly Dictionary<object, int> m_Ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		readonly List<object> m_Objects = new List<object>();
		int m_Current;

		public LuaState()
		{
			m_Lua = new Lua(true);
			s_States[m_Lua.Handle] = this;
			m_Lua.LoadString(Runtime, "LuaInterface");
			m_Lua.Call(0, 1);
			m_Runtime = m_Lua.Ref(LuaRegistry.Index);
		}

		internal static LuaState Get(IntPtr L)
		{
			return s_States[Lua.FromIntPtr(L).MainThread.Handle];
		}

		// Pushes a field of the runtime table.
		internal void PushRuntime(Lua lua, string field)
		{
			lua.RawGetInteger(LuaRegistry.Index, m_Runtime);
			lua.GetField(-1, field);
			lua.Remove(-2);
		}

		// Pushes wrap(f): the function as Lua sees it, raising the marker's message.
		void PushWrapped(LuaCSFunction func)
		{
			NativeFunction native = new NativeFunction(func.Invoke);
			s_Pinned.Add(native);
			PushRuntime(m_Lua, "wrap");
			m_Lua.PushCFunction(native);
			m_Lua.Call(1, 1);
		}

		public void BeginClass(Type t, Type baseType, string name = null)
		{
			PushRuntime(m_Lua, "newclass");
			int baseRef;
			if (baseType != null && m_Classes.TryGetValue(baseType, out baseRef))
			{
				m_Lua.RawGetInteger(LuaRegistry.Index, baseRef);
			}
			else
			{
				m_Lua.PushNil();
			}
			m_Lua.Call(1, 1);
			m_Lua.PushCopy(-1);
			m_Lua.SetGlobal(name ?? t.Name);
			m_Current = m_Lua.Ref(LuaRegistry.Index);
			m_Classes[t] = m_Current;
		}

		public void EndClass()
		{
			m_Current = 0;
		}

		public void BeginStaticLibs(string name)
		{
			m_Lua.NewTable();
			m_Lua.PushCopy(-1);
			m_Lua.SetGlobal(name);
			m_Current = m_Lua.Ref(LuaRegistry.Index);
		}

		public void EndStaticLibs()
		{
			m_Current = 0;
		}

		public void RegFunction(string name, LuaCSFunction func)
		{
			m_Lua.RawGetInteger(LuaRegistry.Index, m_Current);
			m_Lua.PushString(name);
			PushWrapped(func);
			m_Lua.RawSet(-3);
			m_Lua.Pop(1);
		}

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			PushRuntime(m_Lua, "regvar");
			m_Lua.RawGetInteger(LuaRegistry.Index, m_Current);
			m_Lua.PushString(name);
			PushRaw(get);
			PushRaw(set);
			m_Lua.Call(4, 0);
		}

		void PushRaw(LuaCSFunction func)
		{
			if (func == null)
			{
				m_Lua.PushNil();
				return;
			}
			NativeFunction native = new NativeFunction(func.Invoke);
			s_Pinned.Add(native);
			m_Lua.PushCFunction(native);
		}

		// The class table of the type, or of its nearest registered base.
		internal void PushClass(Lua lua, Type t)
		{
			int reference;
			for (; t != null; t = t.BaseType)
			{
				if (m_Classes.TryGetValue(t, out reference))
				{
					lua.RawGetInteger(LuaRegistry.Index, reference);
					return;
				}
			}
			PushRuntime(lua, "newclass");
			lua.PushNil();
			lua.Call(1, 1);
			lua.PushCopy(-1);
			m_Classes[typeof(object)] = lua.Ref(LuaRegistry.Index);
		}

		// The same C# object is always the same userdata.
		internal void PushObject(Lua lua, object obj)
		{
			int id;
			PushRuntime(lua, "cache");
			if (m_Ids.TryGetValue(obj, out id))
			{
				lua.RawGetInteger(-1, id);
				lua.Remove(-2);
				return;
			}
			id = m_Objects.Count;
			m_Objects.Add(obj);
			m_Ids[obj] = id;
			Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);
			PushClass(lua, obj.GetType());
			lua.SetMetaTable(-2);
			lua.PushCopy(-1);
			lua.RawSetInteger(-3, id);
			lua.Remove(-2);
		}

		internal object ToObject(Lua lua, int index)
		{
			if (lua.Type(index) != LuaType.UserData || lua.RawLen(index) != sizeof(int))
			{
				return null;
			}
			index = lua.AbsIndex(index);
			int id = Marshal.ReadInt32(lua.ToUserData(index));
			PushRuntime(lua, "cache");
			lua.RawGetInteger(-1, id);
			bool ours = lua.RawEqual(-1, index);
			lua.Pop(2);
			return ours ? m_Objects[id] : null;
		}

		// A Lua value as C#: nil, bool, long or double, string, LuaTable, LuaFunction or object.
		internal object ToVar(Lua lua, int index)
		{
			switch (lua.Type(index))
			{
				case LuaType.Boolean:
					return lua.ToBoolean(index);
				case LuaType.Number:
					return lua.IsInteger(index) ? (object)lua.ToInteger(index) : lua.ToNumber(index);
				case LuaType.String:
					return lua.ToString(index, false);
				case LuaType.Table:
					lua.PushCopy(index);
					return new LuaTable(this, lua.Ref(LuaRegistry.Index));
				case LuaType.Function:
					lua.PushCopy(index);
					return new LuaFunction(this, lua.Ref(LuaRegistry.Index));
				default:
					return ToObject(lua, index);
			}
		}

		/// <summary>The table at a dotted global path such as "A.B"; null, and logged if asked, when absent.</summary>
		public LuaTable GetTable(string fullPath, bool logMiss = true)
		{
			int top = m_Lua.GetTop();
			string[] names = fullPath.Split('.');
			m_Lua.GetGlobal(names[0]);
			for (int i = 1; i < names.Length && m_Lua.Type(-1) == LuaType.Table; i++)
			{
				m_Lua.GetField(-1, names[i]);
			}
			LuaTable table = m_Lua.Type(-1) == LuaType.Table ? (LuaTable)ToVar(m_Lua, -1) : null;
			m_Lua.SetTop(top);
			if (table == null && logMiss)
			{
				UnityEngine.Debug.LogError("Lua table not exists: " + fullPath);
			}
			return table;
		}

		public void DoFile(string fileName)
		{
			int top = m_Lua.GetTop();
			if (m_Lua.LoadFile(fileName) != LuaStatus.OK || m_Lua.PCall(0, 0, 0) != LuaStatus.OK)
			{
				string msg = m_Lua.ToString(-1, false);
				m_Lua.SetTop(top);
				throw new Exception(msg);
			}
			m_Lua.SetTop(top);
		}
	}

	public class LuaFunction
	{
		readonly LuaState m_State;
		readonly int m_Ref;
		int m_OldTop;

		internal LuaFunction(LuaState state, int reference)
		{
			m_State = state;
			m_Ref = reference;
		}

		public void BeginPCall()
		{
			m_OldTop = m_State.m_Lua.GetTop();
			m_State.m_Lua.RawGetInteger(LuaRegistry.Index, m_Ref);
		}

		// bool, int, float and string as Lua values; any other object as userdata.
		public void Push(object value)
		{
			Lua lua = m_State.m_Lua;
			if (value is bool b)
			{
				lua.PushBoolean(b);
			}
			else if (value is int n)
			{
				lua.PushInteger(n);
			}
			else if (value is float f)
			{
				lua.PushNumber(f);
			}
			else if (value is string str)
			{
				lua.PushString(str);
			}
			else
			{
				m_State.PushObject(lua, value);
			}
		}

		// A Lua error in the function is logged, not thrown.
		public void PCall()
		{
			Lua lua = m_State.m_Lua;
			// Unlike tolua, where a failing LuaFunction.PCall throws a LuaException to its C#
			// caller, this stub only logs the error message, and EndPCall then drops it from the
			// stack.
			if (lua.PCall(lua.GetTop() - m_OldTop - 1, -1, 0) != LuaStatus.OK)
			{
				UnityEngine.Debug.LogError(lua.ToString(-1, false));
			}
		}

		public void EndPCall()
		{
			m_State.m_Lua.SetTop(m_OldTop);
		}
	}

	public class LuaTable
	{
		readonly LuaState m_State;
		readonly int m_Ref;

		internal LuaTable(LuaState state, int reference)
		{
			m_State = state;
			m_Ref = reference;
		}

		public object this[string key]
		{
			get
			{
				Lua lua = m_State.m_Lua;
				lua.RawGetInteger(LuaRegistry.Index, m_Ref);
				lua.GetField(-1, key);
				object value = m_State.ToVar(lua, -1);
				lua.Pop(2);
				return value;
			}
		}
	}
}
