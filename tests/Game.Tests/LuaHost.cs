using System.IO;
using LuaInterface;
using UnityEngine;

/// <summary>
/// A main Lua state made by LuaClient on a GameObject, as the game makes it, and Lua run in it.
/// </summary>
public static class LuaHost
{
    public static LuaState State
    {
        get
        {
            if (LuaClient.GetMainState() == null)
            {
                new GameObject().AddComponent<LuaClient>();
            }
            return LuaClient.GetMainState();
        }
    }

    /// <summary>Runs the chunk and returns the global table r that it fills.</summary>
    public static LuaTable Run(string code)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "r = {}\n" + code);
        State.DoFile(file);
        File.Delete(file);
        return State.GetTable("r");
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Frame.Run(deltaTime);
        }
    }
}
