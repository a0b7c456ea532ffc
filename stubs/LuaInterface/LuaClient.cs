// Stand-in for the Lua binding layer's client component: makes the main Lua state, binds the
// game's classes and runs Main.lua from the program's Lua folder.
using System.IO;
using UnityEngine;

namespace LuaInterface
{
	public class LuaClient : MonoBehaviour
	{
		static LuaState s_MainState;

		void Awake()
		{
			LuaState state = new LuaState();
			string luaDir = Path.Combine(Application.dataPath, "Lua");
			state.m_Lua.GetGlobal("package");
			state.m_Lua.PushString(Path.Combine(luaDir, "?.lua"));
			state.m_Lua.SetField(-2, "path");
			state.m_Lua.Pop(1);
			LuaBinder.Bind(state);
			s_MainState = state;
			state.DoFile(Path.Combine(luaDir, "Main.lua"));
		}

		public static LuaState GetMainState()
		{
			return s_MainState;
		}
	}
}
