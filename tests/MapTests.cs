/*
 * Gives a Distribution a 32 by 16 resolution and line curves, then calls its generators directly,
 * as editor commands would. It reads back the PNG files written under Application.dataPath. The
 * base class creates Assets/Spawning/Noises in a new temporary working folder before each test, so
 * only this run's files are there.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    [Fact]
    public void EditorCommandsWriteNoisesAndShapedMapsAsPngFiles()
    {
        Distribution distribution = null;
        Scene(() =>
        {
            distribution = Add<Distribution>("Distribution");
            distribution.resolution = new Vector2(32, 16);
            distribution.pimarySaveZone = PlayScene.Line(0.5f, 0.5f);
            distribution.distributionAroundMajorCurves = PlayScene.Line(1, 0);
            distribution.distributionAroundMajorCurvesDistance = PlayScene.Line(1, 1);
            distribution.floor = PlayScene.Line(0.25f, 0.25f);
            distribution.windDistributionHeight = distribution.rewardDistributionHeight = PlayScene.Line(1, 1);
            distribution.rewardDistributionDistance = distribution.threatDistributionDistance = PlayScene.Line(1, 1);
        });
        distribution.generateNoises();
        distribution.genWindMap();
        distribution.genRewardMap();
        distribution.genThreatMap();

        string folder = Path.Combine(Application.dataPath, "Spawning", "Noises");
        // Ten noise images, Noise0 to Noise9, are expected.
        for (int i = 0; i < 10; i++) Assert.True(File.Exists(Path.Combine(folder, $"Noise{i}.png")));
        foreach (string name in new[] { "Wind", "RewardLevel", "ThreatLevel" })
        {
            Texture2D map = new Texture2D(1, 1);
            map.LoadImage(File.ReadAllBytes(Path.Combine(folder, name + ".png")));
            Assert.Equal(32, map.width);
            Assert.Equal(16, map.height);
            // Each map must be zero at row 3, positive at row 8, and lower at row 14 than at row
            // 8. So every map is empty low down, strongest around the middle rows and weaker
            // toward the top.
            Assert.Equal(0, map.GetPixel(10, 3).r);
            Assert.True(map.GetPixel(10, 8).r > 0);
            Assert.True(map.GetPixel(10, 8).r > map.GetPixel(10, 14).r);
        }
    }
}
