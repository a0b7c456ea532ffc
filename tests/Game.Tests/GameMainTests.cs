using UnityEngine;
using Xunit;

// The game's singletons and the voice engine are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameMainTests
{
    // Clicks the button, then returns the labels drawn a frame after the click's frame.
    private static System.Collections.Generic.IList<string> Click(string caption)
    {
        Frame.Click(caption);
        Frame.Run(0.02f);
        Frame.Run(0.02f);
        return Frame.Labels;
    }

    [Fact]
    public void JoinsAtStartAndTogglesMicAndSpeaker()
    {
        GameObject go = new GameObject();
        go.AddComponent<GameMain>();
        Frame.Run(0.02f);
        Assert.Equal(new[] { "房间状态：joined", "引擎状态：inited", "麦克风状态：True", "扬声器状态：True" }, Frame.Labels);

        Assert.Equal("麦克风状态：False", Click("麦克风开关")[2]);
        Assert.Equal("麦克风状态：True", Click("麦克风开关")[2]);
        Assert.Equal("扬声器状态：False", Click("扬声器开关")[3]);
        Assert.Equal("扬声器状态：True", Click("扬声器开关")[3]);
        Object.Destroy(go);
        gcloud_voice.GCloudVoice.GetEngine().QuitRoom("124545", 0);
    }
}
