/*
 * Drives the game scene through text commands and direct calls, then checks the console log and
 * object positions. The constructor points Console at a per-instance StringWriter, so command
 * replies and whatever the game prints, such as sounds or vibration, collect in one log. Each test
 * calls Program.Open(1) before reading the singleton instances.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game scene in this process: the calls that no button reaches, and the shooter's spot, which
// no status line shows.
public class InGameTests
{
    readonly StringWriter output = new StringWriter();

    public InGameTests() { Console.SetOut(output); }

    /// <summary>
    /// Returns the whole log so far, not just the replies to these commands.
    /// </summary>
    string Run(params string[] commands)
    {
        foreach (var command in commands) output.WriteLine(Program.Command(command));
        return output.ToString();
    }

    [Fact]
    public void AFullPowerSwipeScoresAndMovesThePlayerOn()
    {
        Program.Open(1);
        Run("OnTutorial", "swipe 0 240", "wait 4");
        Assert.Contains("sound Hit", output.ToString());
        Assert.EndsWith("UI_Play BallLeft=1 TimerControl=", output.ToString().TrimEnd());
        Assert.Equal(new Vector3(-5, 0, -10), BasketBallPlayer2.instance.transform.position);
    }

    [Fact]
    public void CameraShakesFollowsAndResets()
    {
        Program.Open(1);
        var camera = MyCamera.instance.transform;
        var before = camera.position;
        MyCamera.instance.Shake();
        Assert.Contains("vibrate", Run("wait 0.1"));
        Assert.NotEqual(before, camera.position);

        var y = camera.position.y;
        MyCamera.instance.Follow();
        Run("wait 0.2");
        Assert.True(camera.position.y > y);

        MyCamera.instance.SmoothFollow();
        Run("wait 1");
        Assert.True(camera.position.y > y + 1 && camera.position.z > before.z);

        var point = new Vector3(3, 7, -12);
        MyCamera.instance.Reset(point);
        var toHoop = (Global.TARGET.position - camera.position).normalized;
        // Both vectors are unit length, so a gap under 0.001 means the camera faces the hoop.
        Assert.True((toHoop - camera.forward).magnitude < 0.001f);
        // Reset must leave the camera more than 13 units farther from the hoop than the given
        // point.
        Assert.True((Global.TARGET.position - camera.position).magnitude > (Global.TARGET.position - point).magnitude + 13);
    }

    [Fact]
    public void TestSetsItsTriggers()
    {
        Program.Open(1);
        Test.Instance.OnIdle();
        Test.Instance.OnTakeAim();
        Test.Instance.OnShoot();
        var triggers = Test.Instance.GetComponent<Animator>().triggers;
        Assert.Equal(new[] { Animator.StringToHash("Idle"), Animator.StringToHash("TakeAim"), Animator.StringToHash("Shoot") }, triggers);
    }
}
