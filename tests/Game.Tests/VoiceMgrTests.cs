using LuaInterface;
using UnityEngine;
using YouMe;
using Xunit;

/// <summary>
/// GVoiceMgr and YouMeMgr as Lua calls them, against the voice SDK stand-ins.
/// </summary>
public class VoiceMgrTests
{
    private static string Log()
    {
        return (string)LuaHost.Run("r.log = table.concat(log, ',')")["log"];
    }

    [Fact]
    public void GVoiceJoinsTalksAndLeaves()
    {
        LuaTable r = LuaHost.Run(@"
            log = {}
            mgr = GVoiceMgr.Instance
            mgr:JoinRoom('1001', function(ok, id) log[#log + 1] = tostring(ok) .. ':' .. id; joinedID = id end)
            r.before = #log");
        Assert.Equal(0L, r["before"]);
        LuaHost.Frames(1);
        r = LuaHost.Run("r.me = mgr:GetMyMemberID() r.joined = joinedID r.log = table.concat(log, ',')");
        Assert.Equal("true:" + r["joined"], r["log"]);
        Assert.Equal(r["joined"], r["me"]);

        gcloud_voice.GCloudVoice.MicrophoneLevel = 32768;
        LuaHost.Run("mgr:OpenMic()");
        LuaHost.Frames(1);
        r = LuaHost.Run("r.level = mgr:GetMicLevel() r.voice = mgr:GetMemberVoice(joinedID) r.test = mgr:TestMic() r.low, r.high = mgr:GetMemberVoice(-1), mgr:GetMemberVoice(50)");
        Assert.Equal(0.5, (double)r["level"], 3);
        // After a frame with the mic open and a non-zero level, the joined member reads as
        // speaking (1). Member IDs -1 and 50 read as 0.
        Assert.Equal(1L, r["voice"]);
        Assert.Equal(true, r["test"]);
        Assert.Equal(0L, r["low"]);
        Assert.Equal(0L, r["high"]);

        // Out of the room the engine refuses the mic.
        LuaHost.Run("mgr:QuitRoom() mgr:OpenMic()");
        Assert.Equal(0.0, (double)LuaHost.Run("r.level = mgr:GetMicLevel()")["level"]);

        LuaHost.Run("log = {} mgr:JoinRoom('1002', function(ok, id) log[#log + 1] = tostring(ok) end)");
        LuaHost.Frames(1, 11f);
        Assert.Equal("false", Log());

        LuaHost.Run("log = {} mgr:JoinNationalRoom('1003', function(ok, id) log[#log + 1] = tostring(ok) end)");
        LuaHost.Frames(1);
        LuaHost.Run("mgr:OpenMic()");
        Assert.Equal("true", Log());
        Assert.Equal(0.5, (double)LuaHost.Run("r.level = mgr:GetMicLevel()")["level"], 3);
        LuaHost.Run("mgr:QuitRoom()");
        gcloud_voice.GCloudVoice.MicrophoneLevel = 0;
    }

    [Fact]
    public void YouMeReplaysEarlyJoinAndTracksVoices()
    {
        LuaHost.Run(@"
            log = {}
            ym = YouMeMgr.Instance
            ym:JoinRoom('r1', '7', function(ok, id) log[#log + 1] = tostring(ok) .. ':' .. id end)");
        // The success reaches the callback only on the second frame, not the first.
        LuaHost.Frames(1);
        Assert.Equal("", Log());
        LuaHost.Frames(1);
        Assert.Equal("true:7", Log());

        LuaHost.Run("ym:OpenMic()");
        LuaHost.Frames(1);
        YouMeVoiceAPI.MicrophoneLevel = 100;
        LuaHost.Frames(1);
        // The member's own voice reads 2 here, after a frame at level 100 with the mic open.
        Assert.Equal(2L, LuaHost.Run("r.v = ym:GetMemberVoice('7')")["v"]);

        int others = (int)COMMON_STATUS_EVENT_TYPE.OTHERS_VOICE_STATUS;
        // Status strings are comma-separated: event type, user, status. For u2, status 1 reads as
        // 2 and status 0 as 0. The shorter or unrelated strings that follow leave member 7 at 2.
        LuaTable r = LuaHost.Run(@"
            ym:OnCommonStatusEvent('" + others + @",u2,1') r.speaking = ym:GetMemberVoice('u2')
            ym:OnCommonStatusEvent('" + others + @",u2,0') r.silent = ym:GetMemberVoice('u2')
            ym:OnCommonStatusEvent('1') ym:OnYouMeInitEvent('1') ym:OnYouMeCallEvent('a_b_c')
            r.after = ym:GetMemberVoice('7')");
        Assert.Equal(2L, r["speaking"]);
        Assert.Equal(0L, r["silent"]);
        Assert.Equal(2L, r["after"]);

        // The quit callback runs only after a frame.
        LuaHost.Run("log = {} ym:QuitRoom(function() log[#log + 1] = 'quit' end)");
        LuaHost.Frames(1);
        Assert.Equal("quit", Log());

        // An audience member joins, but the SDK keeps the mic muted.
        YouMeVoiceAPI.MicrophoneLevel = 0;
        // The joining flag is false here, and the same level of 100 then reads as 1 for member 8.
        LuaHost.Run("log = {} ym:JoinLiveRoom('r2', '8', false, function(ok, id) log[#log + 1] = tostring(ok) .. ':' .. id end)");
        LuaHost.Frames(1);
        LuaHost.Run("ym:OpenMic()");
        YouMeVoiceAPI.MicrophoneLevel = 100;
        LuaHost.Frames(2);
        Assert.Equal("true:8", Log());
        Assert.Equal(1L, LuaHost.Run("r.v = ym:GetMemberVoice('8')")["v"]);

        Application.Quit();
        LuaHost.Run("log = {} ym:JoinRoom('r3', '9', function(ok, id) log[#log + 1] = 'joined' end)");
        LuaHost.Frames(2);
        Assert.Equal("", Log());
        YouMeVoiceAPI.MicrophoneLevel = 0;
        YouMeVoiceAPI.GetInstance().Init("YOUR_APP_ID", "YOUR_APP_KEY");
    }
}
