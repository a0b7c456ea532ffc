using LuaInterface;

/// <summary>
/// Registers the game's wrapped classes in a Lua state.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		Asset_Script_Core_Singleton_LuaHelperWrap.Register(L);
		BezierToolWrap.Register(L);
		AnimationMgrWrap.Register(L);
		CountDownMgrWrap.Register(L);
		DayNightMgrWrap.Register(L);
		SimpleCamCtrlWrap.Register(L);
		GVoiceMgrWrap.Register(L);
		YouMeMgrWrap.Register(L);
	}
}
