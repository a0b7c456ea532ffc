using LuaInterface;
using UnityEngine;

namespace Asset.Script.Core
{
    /// <summary>
    /// Game start after the update: brings up the Lua main state.
    /// </summary>
    public class Initialization : MonoBehaviour
    {
        void Awake()
        {
            gameObject.AddComponent<LuaClient>();
        }
    }
}
