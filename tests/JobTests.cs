/*
 * Checks the example level end to end. Each test saves a level number in PlayerPrefs, opens the
 * game and feeds it the program's text commands. It then asserts on the status line, or on objects
 * reached through Game's static fields and the scripts' static instance fields. Child indices
 * follow the order in which Game.Build creates objects. Frames are 1/60 s, so "wait 60" is one
 * simulated second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one global world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level as the program does: Game.Open, then commands that run PlayerLoop frames.
public class JobTests
{
    // Centre shot on target 0, inner on target 1, centre on the last one, which breaks and completes the level.
    private static readonly string[] PlayThrough = { "click", "wait 90", "inner", "click", "wait 90", "centre", "click", "wait 60" };

    /// <summary>
    /// The level is set before Open because PlayerPrefs lasts for the whole run and would otherwise
    /// keep the previous test's value. An unknown command fails the test with the command as its
    /// message.
    /// </summary>
    private static string Play(int savedLevel, params string[] commands)
    {
        PlayerPrefs.SetInt("Level", savedLevel);
        Game.Open();
        foreach (string command in commands)
        {
            Assert.True(Game.Play(command), command);
        }
        return Game.Status();
    }

    private static string Play(params string[] commands) => Play(0, commands);

    /// <summary>
    /// Child 1 of each arrow is its shaft; Sphere is child 0.
    /// </summary>
    private static Transform Shaft(int arrow) => Game.arrows[arrow].transform.GetChild(1);

    private static Transform Target(int index) => TargetSwitcher.instance.transform.GetChild(index);

    /// <summary>
    /// The length is worked out by hand, using only the stub's Mathf.Sqrt.
    /// </summary>
    private static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    [Fact]
    public void OpensOnTheSavedLevel()
    {
        // The first frame shows scene 0 even with level 2 saved, and one more frame shows scene 2.
        // So the switch is queued during the first frame and carried out at the start of the next.
        Assert.StartsWith("scene 0 | shown GameStart AccuracyBar | hit  |", Play());
        Assert.StartsWith("scene 2 | shown GameStart AccuracyBar | hit  |", Play(2, "wait 1"));
    }

    [Fact]
    public void FirstClickStartsTheRun()
    {
        Assert.StartsWith("scene 0 | shown LiveGame AccuracyBar |", Play("click"));
    }

    [Fact]
    public void RunsAlongMinusXWithABurstUntilTheFrontReachesATarget()
    {
        Play("wait 10");
        // Without a click the player stays at x = 0.
        Assert.Equal(0f, Game.player.position.x);
        Play("click", "wait 9");
        // From the click frame on, ten frames move the player 3 units, 0.3 a frame.
        Assert.Equal(-3f, Game.player.position.x, 3);
        Game.Play("wait 30");
        float x = Game.player.position.x;
        Game.Play("wait 6");
        // Later it moves only 0.2 over six frames, about 2 units a second.
        Assert.Equal(-0.2f, Game.player.position.x - x, 3);
    }

    [Fact]
    public void LauncherAndCameraFollowTheCurrentTarget()
    {
        Assert.EndsWith("| look Target 0", Play("wait 120"));
        Vector3 forward = ArrowLauncher.instance.transform.rotation * Vector3.forward;
        // The launcher's forward axis points almost straight along -x, toward Target 0.
        Assert.True(forward.x < -0.99f);
        Assert.Contains("| look Target 1 |", Play("click", "wait 70"));
    }

    [Theory]
    [InlineData("centre", 0)]
    [InlineData("inner", 1)]
    [InlineData("outer", 2)]
    public void RingDecidesWhereTheArrowLands(string ring, int targetChild)
    {
        Play(ring, "click", "wait 80");
        Transform point = TargetSwitcher.instance.finalDestiation;
        // A centre shot aims at Middle itself, while inner and outer shots aim at a point under
        // Star or Outer, the second and third children.
        Assert.Same(Target(0).GetChild(targetChild), ring == "centre" ? point : point.parent);
        Assert.True(Distance(Shaft(0).position, point.position) < 0.5f);
    }

    [Fact]
    public void ClickShootsOnlyWhileAllowed()
    {
        // Two clicks in a row launch only Arrow 0, and Arrow 1 stays inactive until some 70 frames
        // later.
        string status = Play("click", "click");
        Assert.Contains("| Arrow 0 (", status);
        Assert.DoesNotContain("Arrow 1", status);
        Assert.Equal("Shoot", Game.player.GetComponent<Animator>().lastTrigger);
        Assert.Equal("Shoot", ArrowLauncher.instance.GetComponent<Animator>().lastTrigger);
        Assert.False(Game.arrows[1].activeSelf);

        Game.Play("wait 70");
        Assert.True(Game.arrows[1].activeSelf);
        Game.Play("click");
        Assert.Contains("| Arrow 1 (", Game.Status());
    }

    [Fact]
    public void ShotArrowShowsItsTrailAndTurnsTowardItsSphere()
    {
        Play();
        Assert.False(Shaft(0).GetChild(0).gameObject.activeSelf);
        Game.Play("click");
        Game.Play("wait 20");
        Assert.True(Shaft(0).GetChild(0).gameObject.activeSelf);
        Vector3 toSphere = Game.arrows[0].transform.GetChild(0).position - Shaft(0).position;
        Game.Play("wait 1");
        // The look direction toward the sphere, measured one frame earlier, is turned by the
        // rotation taking down onto forward.
        Vector3 expected = Quaternion.FromToRotation(Vector3.down, Vector3.forward) * (Quaternion.LookRotation(toSphere) * Vector3.forward);
        Assert.True(Distance(Shaft(0).rotation * Vector3.forward, expected) < 0.001f);
    }

    [Fact]
    public void HitShowsAWinTextCountsAndHoldsTheArrow()
    {
        string status = Play("click", "wait 70");
        // The line must end with "stuck", so no confetti follows a hit on the first target.
        Assert.Matches(@"\| hit (Perfect!|Bullseye!|Great!) \| perfect x1 \|.*\| Arrow 0 \([^)]*\) stuck$", status);
        // Child 1 of the shaft is its Star, shown on a hit and hidden on a miss.
        Assert.True(Shaft(0).GetChild(1).gameObject.activeSelf);
        // An inner-ring hit also counts, taking the counter to x2.
        Assert.Contains("| perfect x2 |", Play("click", "wait 90", "inner", "click", "wait 80"));
    }

    [Fact]
    public void OuterShotMissesOnTheGround()
    {
        string status = Play("outer", "click", "wait 80");
        Assert.Matches(@"\| hit (Miss!|Too wide!) \|.*\| Arrow 0 \([^)]*\) stuck$", status);
        Assert.DoesNotContain("perfect", status);
        // The arrow rests near the ground's top face at y = 0.
        Assert.InRange(Shaft(0).position.y, -0.2f, 0.1f);
        Assert.False(Shaft(0).GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void PassingATargetLightsTheNext()
    {
        Play("click", "wait 70");
        Assert.True(Target(1).GetChild(3).gameObject.activeSelf);
        Assert.False(Target(0).GetChild(3).gameObject.activeSelf);
        float x = Game.player.position.x;
        Game.Play("wait 1");
        // After the hit the player moves 0.3 a frame again, as in the burst after a click.
        Assert.Equal(-0.3f, Game.player.position.x - x, 3);

        // With no arrow in it, the player's back passes the target.
        Assert.Contains("| look Target 1 |", Play("outer", "click", "wait 200"));
    }

    [Fact]
    public void OnlyTheLastTargetBreaksAndLetsTheArrowPass()
    {
        Play(PlayThrough);
        for (int i = 0; i < 3; i++)
        {
            // Only target 2 loses its mesh and shows Broken, and only shaft 2 stays non-kinematic.
            Assert.Equal(i < 2, Target(i).GetComponent<MeshRenderer>().enabled);
            Assert.Equal(i == 2, Target(i).GetChild(4).gameObject.activeSelf);
            Assert.Equal(i < 2, Shaft(i).GetComponent<Rigidbody>().isKinematic);
        }
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(4, 0)]
    public void PassingTheLastTargetCompletesTheLevel(int level, int nextLevel)
    {
        // The extra "wait 1" lets the saved level load first. Completing level 4 saves 0, and
        // completing level 0 saves 1.
        string status = Play(level, new[] { "wait 1" }.Concat(PlayThrough).ToArray());
        Assert.StartsWith($"scene {level} | shown GameOver |", status);
        Assert.EndsWith("| confetti", status);
        Assert.Equal(nextLevel, PlayerPrefs.GetInt("Level"));
        float x = Game.player.position.x;
        // After the level is complete, a click neither moves the player nor leaves the GameOver
        // screen.
        Game.Play("click");
        Game.Play("wait 10");
        Assert.Contains("| shown GameOver |", Game.Status());
        Assert.Equal(x, Game.player.position.x);
    }

    [Theory]
    [InlineData("next", 0)]
    [InlineData("restart", 4)]
    public void ButtonsLoadAFreshLevel(string button, int scene)
    {
        string status = Play(4, new[] { "wait 1" }.Concat(PlayThrough).Append(button).ToArray());
        Assert.StartsWith($"scene {scene} | shown GameStart AccuracyBar | hit  |", status);
        // Arrows in the fresh level are still under their holder, so none is listed.
        Assert.DoesNotContain("Arrow", status);
    }

    [Fact]
    public void FpsTextRefreshesOnceASecond()
    {
        Play("wait 1");
        Assert.Equal("FPS: 59", Game.fpsText.text);
        // Clearing the text shows when the next refresh writes it: not within the following 58
        // frames, but within 3 more.
        Game.fpsText.text = "";
        Game.Play("wait 58");
        Assert.Equal("", Game.fpsText.text);
        Game.Play("wait 3");
        Assert.Equal("FPS: 59", Game.fpsText.text);
    }
}
