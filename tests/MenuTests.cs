using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchGoesThroughLoadingToMenu()
    {
        Assert.Equal("Loading", Engine.CurrentScene);
        ToMenu();
        Assert.Equal("Menu", Engine.CurrentScene);
        Assert.Equal(new[] { 0 }, ActivePages());
    }
}
