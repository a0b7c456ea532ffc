/*
 * Gameplay components are driven from Lua chunks run by LuaHost, and LuaHost.Frames advances time
 * so their timers, fades and camera logic update. Results come back either as a global log table
 * joined into one string or through the table r that a chunk fills. HandToLua puts a C# component
 * into the Lua global target, so a later chunk can call its wrapped members. Tests share one main
 * Lua state, so the tests that read log set it to an empty table first.
 */
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay components, called from Lua through their wraps.
/// </summary>
public class GameplayTests
{
    // Hands a C# object to Lua as the global target.
    private static void HandToLua(object obj)
    {
        // take stores its argument in the global target. The object is passed as a call argument,
        // so it reaches Lua through the same binding that script calls use.
        LuaHost.Run("function take(o) target = o end");
        LuaFunction take = (LuaFunction)LuaHost.State.GetTable("_G")["take"];
        // The Begin, Push, PCall, End order is the call sequence a LuaFunction needs: the argument
        // must be pushed between BeginPCall and PCall.
        take.BeginPCall();
        take.Push(obj);
        take.PCall();
        take.EndPCall();
    }

    private static string Log()
    {
        // The join is done inside Lua, so an empty log gives an empty string and entries keep
        // their insertion order.
        return (string)LuaHost.Run("r.log = table.concat(log, ',')")["log"];
    }

    [Fact]
    public void CountDownTicksEveryIntervalThenEnds()
    {
        LuaHost.Run(@"
            log = {}
            local function add(s) log[#log + 1] = s end
            CountDownMgr.Instance:CreateCountDown(3, 1, function(t) add(string.format('%g', t)) end, function() add('end') end)
            CountDownMgr.Instance:CreateCountDown(2, function(t) add('once' .. string.format('%g', t)) end)");
        LuaHost.Frames(7, 0.5f);
        // Seven 0.5 s frames cover 3.5 s. The first countdown reports remaining time 2 at 1 s, 1
        // at 2 s and 0 at 3 s, then runs its end callback. The two-argument form fires once, with
        // 0, at 2 s, and at 2 s the first countdown's entry comes before it.
        Assert.Equal("2,1,once0,0,end", Log());
    }

    [Fact]
    public void RemoveCountDownRunsEndOnlyWhenStopping()
    {
        LuaTable r = LuaHost.Run(@"
            log = {}
            local mgr = CountDownMgr.Instance
            local a = mgr:CreateCountDown(5, 1, function() log[#log + 1] = 'tick' end, function() log[#log + 1] = 'stopA' end)
            local b = mgr:CreateCountDown(5, 1, function() log[#log + 1] = 'tick' end, function() log[#log + 1] = 'stopB' end)
            mgr:RemoveCountDown(a, true)
            mgr:RemoveCountDown(b, false)
            r.ok, r.msg = pcall(mgr.CreateCountDown, mgr, 'x')");
        // Two seconds pass with no "tick" logged, so neither removed countdown kept running. Only
        // a's end callback ran, because a was removed with true and b with false.
        LuaHost.Frames(4, 0.5f);
        Assert.Equal("stopA", Log());
        // A string where numbers are expected makes the wrap raise a Lua error, which pcall turns
        // into false plus the wrap's message.
        Assert.Equal(false, r["ok"]);
        Assert.Equal("invalid arguments to method: CountDownMgr.CreateCountDown", r["msg"]);
    }

    [Fact]
    public void DayNightSwitchFadesAndFlips()
    {
        LuaHost.Run(@"
            log = {}
            local function add(s) return function() log[#log + 1] = s end end
            DayNightMgr.Instance:Switch(add('start'), add('middle'), add('end'), 1, 1)");
        // Ambient intensity is sampled after every 0.25 s frame, so seen[3] is the value at 1 s
        // and seen[7] the value at 2 s.
        float[] seen = new float[8];
        for (int i = 0; i < 8; i++)
        {
            LuaHost.Frames(1, 0.25f);
            seen[i] = RenderSettings.ambientIntensity;
        }
        Assert.Equal("start,middle,end", Log());
        // With 1 s phases, the light has faded to 0 by the middle callback and then risen to 0.3
        // after the flip. A second switch with half-second phases brings it back to 1 within four
        // frames.
        Assert.Equal(0f, seen[3], 3);
        Assert.Equal(0.3f, seen[7], 3);

        LuaHost.Run("DayNightMgr.Instance:Switch(function() end, function() end, function() end, 0.5, 0.5)");
        LuaHost.Frames(4, 0.25f);
        Assert.Equal(1f, RenderSettings.ambientIntensity, 3);

        LuaHost.Run("DayNightMgr.Instance:SetParams(0.8, 0.1)");
        // SetParams changes ambient intensity at once, without frames, and its first argument is
        // the value read back. ResetParams restores 1.
        Assert.Equal(0.8f, RenderSettings.ambientIntensity, 3);
        LuaHost.Run("DayNightMgr.Instance:ResetParams()");
        Assert.Equal(1f, RenderSettings.ambientIntensity, 3);
    }

    [Fact]
    public void AnimationMgrPlaysAndTimesClips()
    {
        GameObject go = new GameObject();
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = 1.5f }, "attack");
        HandToLua(go.AddComponent<AnimationMgr>());

        LuaTable r = LuaHost.Run(@"
            r.time = target:GetAniTime('attack')
            r.none = target:GetAniTime('jump')
            target:PlayAni('attack')");
        // Lua numbers come back to C# as double. An unknown clip name gives 0, not an error.
        Assert.Equal(1.5, r["time"]);
        Assert.Equal(0.0, r["none"]);
        Assert.True(animation.IsPlaying("attack"));
        Object.Destroy(go);
    }

    [Fact]
    public void CameraDragsWithinLimitsAndTurnsBack()
    {
        GameObject go = new GameObject();
        HandToLua(go.AddComponent<SimpleCamCtrl>());
        LuaTable r = LuaHost.Run(@"
            target.DragSpeed = 10
            target.degrees = {x = 5, y = 15}
            target.starX, target.starY = 10, 0
            target.BackDelay, target.BackSpeed = 0.5, 40
            r.speed = target.DragSpeed
            r.limit = target.degrees.y");
        Assert.Equal(10.0, r["speed"]);
        Assert.Equal(15.0, r["limit"]);

        LuaHost.Frames(1, 0.25f);
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", -1f);
        LuaHost.Frames(1, 0.25f);
        // One frame with Mouse X at -1 turns yaw by 10 degrees, matching DragSpeed 10, so yaw
        // reads 350. Three more frames would go further, but yaw stops at 345, the 15-degree limit
        // in degrees.y.
        Assert.Equal(350f, go.transform.localEulerAngles.y);
        LuaHost.Frames(3, 0.25f);
        Assert.Equal(345f, go.transform.localEulerAngles.y);

        Input.SetMouseButton(0, false);
        Input.SetAxis("Mouse X", 0f);
        LuaHost.Frames(1, 0.25f);
        // For the first quarter second after release, yaw stays put while BackDelay 0.5 runs.
        // After that, BackSpeed 40 moves it 10 degrees per 0.25 s frame, from 345 to 355.
        Assert.Equal(345f, go.transform.localEulerAngles.y);
        LuaHost.Frames(1, 0.25f);
        Assert.Equal(355f, go.transform.localEulerAngles.y);
        LuaHost.Frames(4, 0.25f);
        // Yaw ends at starY, 0, without overshooting past it, and pitch stays at starX, 10.
        Assert.Equal(0f, go.transform.localEulerAngles.y);
        Assert.Equal(10f, go.transform.localEulerAngles.x);
        Object.Destroy(go);
    }
}
