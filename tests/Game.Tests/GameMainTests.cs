using UnityEngine;
using Xunit;

// The game's singletons and the voice engine are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameMainTests
{
    [Fact]
    public void JoinsAtStartAndTogglesMicAndSpeaker()
    {
        GameObject go = new GameObject();
        go.AddComponent<GameMain>();
        Frame.Run(0.02f);
        Assert.Equal(new[] { "房间状态：joined", "引擎状态：inited", "麦克风状态：True", "扬声器状态：True" }, Frame.Labels);

        Frame.Click("麦克风开关");
        Frame.Run(0.02f);
        Frame.Run(0.02f);
        Assert.Equal("麦克风状态：False", Frame.Labels[2]);
        Frame.Click("麦克风开关");
        Frame.Run(0.02f);
        Frame.Run(0.02f);
        Assert.Equal("麦克风状态：True", Frame.Labels[2]);

        Frame.Click("扬声器开关");
        Frame.Run(0.02f);
        Frame.Run(0.02f);
        Assert.Equal("扬声器状态：False", Frame.Labels[3]);
        Frame.Click("扬声器开关");
        Frame.Run(0.02f);
        Frame.Run(0.02f);
        Assert.Equal("扬声器状态：True", Frame.Labels[3]);
        Object.Destroy(go);
        gcloud_voice.GCloudVoice.GetEngine().QuitRoom("124545", 0);
    }
}
