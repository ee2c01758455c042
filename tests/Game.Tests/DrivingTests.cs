using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
    [Fact]
    public void ThrustHeldBuildsThrustAndMovesTheCarForward()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        float startZ = scene.player.transform.position.z;

        Hold(KeyCode.W, 2);

        Assert.InRange(scene.vehicle.thrust, 45, 75);
        Assert.True(scene.player.transform.position.z > startZ + 20);
        Assert.True(scene.vehicle.isGrounded);
    }
}
