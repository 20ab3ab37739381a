// One test a job of the game, then the guards that the jobs rest on, all through the example's scene.
// The scripts keep their state in statics, so the tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its own Scene, and the constructor below gives every test its own saved
/// figures.
/// </summary>
public class JobTests {
	public JobTests () {
		// xUnit makes a new instance for each test, so each test writes to a fresh empty temp
		// file. An empty file reads as no keys, so GetInt returns its default.
		PlayerPrefs.path = Path.GetTempFileName();
	}

	/// <summary>
	/// A new scene plus a tap and its frame, which the tests treat as the start of a run.
	/// </summary>
	static Scene Running () {
		Scene s = new Scene();
		s.Command("tap");
		return s;
	}

	static Vector3 At (Scene s) => s.runner.transform.position;
	static string Clip (Scene s) => s.game.eric.GetComponent<Animation>().playing;
	static string Played (Scene s) => s.runner.GetComponent<AudioSource>().played.name;

	[Fact]
	public void MenuShowsSavedFigures () {
		// The test reads back these two keys as the high score and the total meat shown on the
		// menu.
		PlayerPrefs.SetInt("Ghs", 12);
		PlayerPrefs.SetInt("tc", 5);
		Scene s = new Scene();
		Assert.Equal("Allosaurus_IdleAggressive", Clip(s));
		Assert.Equal("Allosaurus_Idle", s.game.eric1.GetComponent<Animation>().playing);
		Assert.Equal(180, s.game.cam.localRotation.y);
		Assert.Equal("go", Played(s));
		Assert.Equal("HighScore 12 Total Meat 5", $"{s.game.highscoret.text} {s.game.highscore.text} {s.game.tcoint.text} {s.game.tcoin.text}");
		Assert.Equal("Score : 0 Meat : 0", s.game.scorev.text + " " + s.game.coinv.text);
		Assert.True(s.game.tap.active && s.game.pause.active && s.game.board.active);
		Assert.Equal((20, 20f, 100), (start.speed, At(s).z, start.npos));
	}

	[Fact]
	public void TapStartsTheRunOnce () {
		Scene s = Running();
		Assert.True(s.game.tapper.active && s.game.scoreb.active && !s.game.board.active);
		Assert.Equal(-6, s.game.cam.localPosition.z);
		Assert.Equal("Allosaurus_Run", Clip(s));
		Assert.Equal("Allosaurus_Run", s.game.eric1.GetComponent<Animation>().playing);
		Assert.Equal(99, start.npos);
		// 3.1 s is 186 frames, and the tapper must be hidden by then.
		s.Wait(3.1f);
		Assert.False(s.game.tapper.active);
	}

	[Fact]
	public void RunMovesScoresAndSpeedsUp () {
		Scene s = Running();
		s.Wait(1.1f);
		// The test expects about 20 units a second from z 20 over the 1.1 s, with a margin for the
		// extra frames.
		Assert.InRange(At(s).z, 41, 43);
		Assert.Equal("Score : 2", s.game.scorev.text);
		// 1.1 + 18.9 = 20 s into the run, when the speed is expected to reach 21.
		s.Wait(18.9f);
		Assert.Equal(21, start.speed);
	}

	[Fact]
	public void SwipeChangesLane () {
		Scene s = Running();
		s.Command("right");
		// 0.2 s gives the lane move time to finish before x is checked.
		s.Wait(0.2f);
		Assert.Equal((3.5f, 1), (At(s).x, gesturedetection2.p));
	}

	[Fact]
	public void SwipeUpJumps () {
		Scene s = Running();
		s.Command("up");
		Assert.Equal(("Allosaurus_Jump", "j"), (Clip(s), Played(s)));
		s.Wait(1);
		Assert.Equal("Allosaurus_Run", Clip(s));
	}

	[Fact]
	public void SwipeDownSlides () {
		Scene s = Running();
		// bigc is raised to y 1 so that the slide's reset to 0 can be seen.
		s.swipe.bigc.localPosition = new Vector3(0, 1, 0);
		s.Command("down");
		Assert.Equal(0, s.swipe.bigc.localPosition.y);
		Assert.Equal(("Allosaurus_Hit02", "s"), (Clip(s), Played(s)));
		Assert.Equal(2, s.game.eric.GetComponent<Animation>()["Allosaurus_Hit02"].speed);
		s.Wait(0.5f);
		Assert.Equal("Allosaurus_Run", Clip(s));
	}

	[Fact]
	public void SmallMoveIsNoSwipe () {
		Scene s = Running();
		// A move of 50 in either axis is not a swipe; 51 to the right is.
		s.Command("swipe 50 0");
		s.Command("swipe 0 50");
		Assert.Equal((0, "Allosaurus_Run"), (gesturedetection2.p, Clip(s)));
		s.Command("swipe 51 0");
		Assert.Equal(1, gesturedetection2.p);
	}

	[Fact]
	public void PauseStopsEverythingUntilPlay () {
		Scene s = Running();
		s.Command("up");
		s.Command("right");
		s.Command("pause");
		Assert.True(s.game.play.active && !s.game.pause.active);
		Vector3 at = At(s);
		s.Wait(5);
		// Paused for 5 s, the runner must not move at all.
		Assert.Equal(at, At(s));
		Assert.True(s.game.tapper.active);
		Assert.Equal("Allosaurus_Jump", Clip(s));
		s.Command("play");
		Assert.True(s.game.pause.active && !s.game.play.active);
		s.Wait(3);
		Assert.False(s.game.tapper.active);
		Assert.Equal((3.5f, "Allosaurus_Run"), (At(s).x, Clip(s)));
		// After play, 3 s of running must cover more than 50 units.
		Assert.True(At(s).z > at.z + 50);
	}

	[Fact]
	public void MeatIsCounted () {
		Scene s = Running();
		GameObject meat = s.Trigger("meat");
		Assert.Equal((1, "Meat : 1", false), (start.coinno, s.game.coinv.text, meat.active));
	}

	[Fact]
	public void ObstacleEndsTheRunAndSaves () {
		PlayerPrefs.SetInt("Ghs", 1);
		PlayerPrefs.SetInt("tc", 3);
		Scene s = Running();
		s.Wait(1);
		s.Command("meat");
		s.Command("crash");
		// After a crash, the menu labels show this run's score of 2 and meat of 1.
		Assert.Equal("  Score 2    Meat 1", $"{s.game.highscoret.text} {s.game.highscore.text} {s.game.tcoint.text} {s.game.tcoin.text}");
		Assert.True(s.game.board.active && s.game.home.active && s.game.nhs.active);
		Assert.Equal((2, 98), (start.pos, start.npos));
		// A fresh Scene reads the file back: score 2 beat the saved 1, and meat is 3 + 1 = 4.
		s = new Scene();
		Assert.Equal(("2", "4"), (s.game.highscore.text, s.game.tcoin.text));
	}

	[Fact]
	public void HomeGoesBackToTheMenu () {
		Scene s = Running();
		s.Wait(1.1f);
		s.Command("crash");
		s.Command("home");
		// home restores npos 100 and z 20, and the high score shows the saved 2.
		Assert.Equal(("HighScore", "2", 100), (s.game.highscoret.text, s.game.highscore.text, start.npos));
		Assert.True(s.game.tap.active && !s.game.home.active && !s.game.nhs.active);
		Assert.Equal(20, At(s).z);
	}

	[Fact]
	public void RateOpensTheStore () {
		StringWriter output = new StringWriter();
		// Console output is captured to check what rate prints.
		Console.SetOut(output);
		new Scene().Command("rate");
		Assert.StartsWith("LL\nOpenURL market://details?id=com.example.dinorunner\n", output.ToString());
	}

	[Fact]
	public void ButtonsActOnlyInTheirState () {
		// In turn: home on the menu, a second tap during a run, home during a run and tap after a
		// crash must each change nothing.
		Scene s = new Scene();
		s.Command("home");
		Assert.Equal((0, 100), (start.pos, start.npos));
		s.Command("tap");
		s.Command("tap");
		s.Command("home");
		Assert.Equal((1, 99), (start.pos, start.npos));
		s.Command("crash");
		s.Command("tap");
		Assert.Equal((2, 98), (start.pos, start.npos));
	}

	[Fact]
	public void LanesHoldOnlyInARunAndWithinTheEdges () {
		Scene s = new Scene();
		// A swipe before the run starts must not move the runner.
		s.Command("right");
		Assert.Equal((0f, 0), (At(s).x, gesturedetection2.p));
		s.Command("tap");
		// Two rights stop at x 3.5 with p 1, and three lefts stop at x -3.5 with p -1, so the
		// edges hold.
		foreach (string swipe in new[] { "right", "right", "left", "left", "left" }) {
			s.Command(swipe);
			s.Wait(0.2f);
			if (swipe == "right") Assert.Equal((3.5f, 1), (At(s).x, gesturedetection2.p));
		}
		Assert.Equal((-3.5f, -1), (At(s).x, gesturedetection2.p));
		s.Command("right");
		// One touch that moves up and then left yields only the jump, not a second swipe.
		s.Finger(TouchPhase.Began, 0, 0);
		s.Finger(TouchPhase.Moved, 0, 100);
		s.Finger(TouchPhase.Moved, -100, 100);
		s.Wait(0.2f);
		Assert.Equal((0f, 0, "Allosaurus_Jump"), (At(s).x, gesturedetection2.p, Clip(s)));
	}

	[Fact]
	public void JumpAndSlideWaitForTheirClip () {
		Scene s = Running();
		// An up 0.5 s into a jump must not restart it; by 1.1 s the runner is running again.
		s.Command("up");
		s.Wait(0.5f);
		s.Command("up");
		s.Wait(0.6f);
		Assert.Equal("Allosaurus_Run", Clip(s));
		s.Command("up");
		Assert.Equal("Allosaurus_Jump", Clip(s));
		s.Command("down");
		s.swipe.bigc.localPosition = new Vector3(0, 1, 0);
		s.Wait(0.2f);
		// This down comes while the earlier down's slide plays, so bigc stays at the 1 the test
		// set.
		s.Command("down");
		Assert.Equal(1, s.swipe.bigc.localPosition.y);
		s.Wait(0.4f);
		Assert.Equal("Allosaurus_Run", Clip(s));
		s.Command("down");
		Assert.Equal(0, s.swipe.bigc.localPosition.y);
		// Up and down swipes leave the lane as it was.
		Assert.Equal((0f, 0), (At(s).x, gesturedetection2.p));
	}

	[Fact]
	public void SpeedStopsAtForty () {
		Scene s = Running();
		// 300 s is 18000 frames, and speed must stop at 40 and stay there 30 s later.
		s.Wait(300);
		Assert.Equal(40, start.speed);
		s.Wait(30);
		Assert.Equal(40, start.speed);
	}

	[Fact]
	public void HighScoreSavedOnlyWhenBeatenMeatAlwaysAdded () {
		// A high score of 100 is not beaten, so nhs stays hidden and Ghs stays 100, while meat
		// still adds up to 5 + 1 = 6.
		PlayerPrefs.SetInt("Ghs", 100);
		PlayerPrefs.SetInt("tc", 5);
		Scene s = Running();
		s.Command("meat");
		s.Command("crash");
		Assert.False(s.game.nhs.active);
		Assert.Equal((100, 6), (PlayerPrefs.GetInt("Ghs", 0), PlayerPrefs.GetInt("tc", 0)));
	}
}
