/*
 * Lua reaches C# statics, Bezier sampling, argument checks and a nested settings table through the
 * generated bindings, and the results are read back from C#.
 */
using LuaInterface;
using Xunit;

public class LuaBindingTests
{
    [Fact]
    public void SingletonInstanceIsSharedAndNewMakesAnother()
    {
        LuaTable r = LuaHost.Run(@"
            local a, b = Singleton_LuaHelper.Instance, Singleton_LuaHelper.Instance
            local n = Singleton_LuaHelper.New()
            r.same = rawequal(a, b)
            r.other = not rawequal(a, n)
            r.text = tostring(n)");
        Assert.Equal(true, r["same"]);
        Assert.Equal(true, r["other"]);
        Assert.Contains("Singleton", (string)r["text"]);
    }

    [Fact]
    public void BezierPathPassesThroughCurve()
    {
        LuaTable r = LuaHost.Run(@"
            local p = BezierTool.GetPath({{x=0,y=0,z=0},{x=1,y=2,z=0},{x=2,y=0,z=0}}, 3)
            r.n = #p
            r.s = string.format('%g,%g,%g %g,%g,%g %g,%g,%g', p[1].x, p[1].y, p[1].z, p[2].x, p[2].y, p[2].z, p[3].x, p[3].y, p[3].z)");
        Assert.Equal(3L, r["n"]);
        // Three samples of the curve through (0,0,0), (1,2,0), (2,0,0) fall at t = 0, 0.5 and 1.
        // At 0.5 the point is 0.25·P0 + 0.5·P1 + 0.25·P2 = (1,1,0).
        Assert.Equal("0,0,0 1,1,0 2,0,0", r["s"]);
    }

    [Fact]
    public void BadArgumentsRaiseLuaErrorAndStateKeepsWorking()
    {
        LuaTable r = LuaHost.Run(@"
            r.ok, r.msg = pcall(BezierTool.GetPath, {})
            r.ok2, r.msg2 = pcall(BezierTool.GetPath, 'a', 2)
            r.after = #BezierTool.GetPath({{x=1,y=1,z=1}}, 2)");
        Assert.Equal(false, r["ok"]);
        Assert.Contains("expected 2, got 1", (string)r["msg"]);
        Assert.Equal(false, r["ok2"]);
        Assert.Contains("Vector3[] expected, got string", (string)r["msg2"]);
        // After both failed calls, the same state still answers: one point sampled twice gives a
        // two-point path.
        Assert.Equal(2L, r["after"]);
    }

    [Fact]
    public void VoiceToolSettingsAreReadable()
    {
        // GetTable resolves the dotted path to the nested table. micLevelMul is compared as text,
        // so the numeric type it arrives as does not matter.
        LuaTable voice = LuaHost.State.GetTable("VoiceTool.VoiceTool");
        Assert.Equal("YOUR_APP_ID", voice["appID"]);
        Assert.Equal("2", voice["micLevelMul"].ToString());
        Assert.Null(LuaHost.State.GetTable("VoiceTool.Missing", false));
    }
}
