/*
 * Registers BezierTool as a static Lua library with one function, GetPath. It takes a Vector3
 * array and a count and returns the Vector3 array that BezierTool computes.
 */
using System;
using LuaInterface;

public class BezierToolWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("BezierTool");
		L.RegFunction("GetPath", new LuaCSFunction(BezierToolWrap.GetPath));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Vector3[] data = ToLua.CheckObjectArray<UnityEngine.Vector3>(L, 1);
			// The cast truncates, so 4.9 becomes 4.
			int count = (int)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Vector3[] o = BezierTool.GetPath(data, count);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
