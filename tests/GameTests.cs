using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void GiveXPPastTheRequirementRaisesTheLevelByOne()
    {
        Engine.Reset();
        StatsManager stats = new GameObject("StatsManager").AddComponent<StatsManager>();
        stats.playerStats = new int[] { 0, 1, 1, 1, 1 };
        stats.playerXPMin = new int[] { 30 };
        stats.playerXPMax = new int[] { 30 };
        stats.playerXPRequirements = new int[] { 20, 50 };
        Engine.RunFrame();

        StatsManager.manager.GiveXP(0);

        Assert.Equal(30, stats.playerXP);
        Assert.Equal(1, stats.playerStats[0]);
    }
}
