namespace Asset.Script.Core
{
    /// <summary>
    /// Helper exposed to Lua through Singleton_LuaHelper.
    /// </summary>
    public class LuaHelper
    {
    }
}
