/*
 * Exercises the framework classes directly: ABehaviourManager, ATimer, ATween and the trigger
 * detectors. It steps the engine with EngineHost.Frame instead of playing scenes. Probe writes
 * "on", "off" and "update" with its number into a shared list, so the order of the manager's calls
 * can be compared as one array. Each test begins with EngineHost.Reset, either directly or through
 * Manager.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// The behaviour number tells which of the three children wrote each log entry.
	/// </summary>
	private class Probe : ABehaviour<int>
	{
		public List<string> log;

		public override void AOnEnable()
		{
			log.Add("on " + behaviour);
		}

		public override void AOnDisable()
		{
			log.Add("off " + behaviour);
		}

		public override void AUpdate()
		{
			log.Add("update " + behaviour);
		}
	}

	/// <summary>
	/// Builds a root with three Probe children numbered 0 to 2. The children listed in
	/// startBehaviours are put in currentActiveBehaviours before AInitialize, and the second test
	/// shows that this enables them.
	/// </summary>
	private static ABehaviourManager<int> Manager(List<string> log, params int[] startBehaviours)
	{
		EngineHost.Reset();
		GameObject root = new GameObject("Manager");
		ABehaviourManager<int> manager = root.AddComponent<ABehaviourManager<int>>();
		for (int i = 0; i < 3; i++)
		{
			GameObject child = new GameObject("Probe" + i);
			child.transform.parent = root.transform;
			Probe probe = child.AddComponent<Probe>();
			probe.behaviour = i;
			probe.log = log;
			if (System.Array.IndexOf(startBehaviours, i) >= 0)
				manager.currentActiveBehaviours.Add(probe);
		}
		manager.AInitialize();
		return manager;
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}

	[Fact]
	public void ChangeToSwapsTheActiveBehavioursWhileEnableAndDisableAddOrRemoveOne()
	{
		List<string> log = new List<string>();
		ABehaviourManager<int> manager = Manager(log);
		Assert.Empty(log);

		// The repeated EnableBehaviour(1) must add nothing to the log, so enabling an already
		// active behaviour does nothing.
		manager.ChangeToBehaviour(0);
		manager.EnableBehaviour(1);
		manager.EnableBehaviour(1);
		manager.AUpdate();
		Assert.Equal(new[] { "on 0", "on 1", "update 0", "update 1" }, log);

		log.Clear();
		manager.DisableBehaviour(0);
		manager.AUpdate();
		// ChangeToBehaviour turns off every active behaviour before enabling the new one. Only 1
		// is active here, since 0 was disabled, hence "off 1" before "on 2".
		manager.ChangeToBehaviour(2);
		Assert.Equal(new[] { "off 0", "update 1", "off 1", "on 2" }, log);
		Assert.True(manager.IsActive(2) && !manager.IsActive(1) && !manager.IsActive(0));
	}

	[Fact]
	public void TheBehavioursTheSceneMarksActiveStartEnabled()
	{
		List<string> log = new List<string>();
		ABehaviourManager<int> manager = Manager(log, 1);
		Assert.Equal(new[] { "on 1" }, log);
		Assert.True(manager.IsActive(1) && !manager.IsActive(0));
	}

	[Fact]
	public void TimersFireAndTweensEndOnTime()
	{
		EngineHost.Reset();
		int fired = 0, repeats = 0;
		float value = -1f;
		bool finished = false;
		ATimer.TimedFunction(0.5f, () => fired++);
		ATimerNodule loop = ATimer.TimedFunction(0.25f, true, () => repeats++);
		ATween.FloatTo(0f, 10f, 0.5f, ATweenEase.Linear, 0.25f, (v) => value = v).onFinished += () => finished = true;

		// The expected counts fit 60 frames per engine second. After 15 frames (0.25 s) the
		// repeating timer has fired once and the half-second one has not. The tween has only just
		// finished its 0.25 s delay and still reads 0.
		Frames(15);
		Assert.Equal(new object[] { 0, 1, 0f }, new object[] { fired, repeats, value });
		// Frame 29 is 14 frames into the 30-frame tween, so the value is 10 × 14/30 ≈ 4.67.
		Frames(14);
		Assert.Equal(0, fired);
		Assert.InRange(value, 4.5f, 4.8f);
		// Frame 30 is 0.5 s: the one-shot fires and the loop fires a second time, while the tween
		// is halfway and not finished.
		Frames(1);
		Assert.Equal(new object[] { 1, 2, false }, new object[] { fired, repeats, finished });
		Frames(15);
		Assert.Equal(new object[] { 1, 3, 10f, true }, new object[] { fired, repeats, value, finished });

		// Stopping the returned nodule ends the repeat; the 30 frames below would otherwise fire
		// it twice more.
		loop.Stop();
		Frames(30);
		Assert.Equal(3, repeats);
	}

	[Fact]
	public void ATweenThatIgnoresTheTimeScaleRunsWhileTheGameIsPaused()
	{
		EngineHost.Reset();
		// With time scale 0, only the tween told to ignore the scale moves. The other one keeps
		// its initial -1, which shows its callback never ran.
		Time.timeScale = 0f;
		float value = -1f, scaled = -1f;
		ATween.FloatTo(0f, 10f, 0.5f, true, ATweenEase.Linear, 0f, (v) => value = v);
		ATween.FloatTo(0f, 10f, 0.5f, (v) => scaled = v);

		Frames(15);
		Assert.InRange(value, 4.8f, 5.2f);
		Frames(15);
		Assert.Equal(new object[] { 10f, -1f }, new object[] { value, scaled });
	}

	[Fact]
	public void TriggerDetectorsReportWhatEntersAndLeaves()
	{
		EngineHost.Reset();
		List<string> log = new List<string>();
		GameObject zone = new GameObject("Zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<ATriggerEnterDetector>().onTriggerEnter += (who) => log.Add("enter " + who.name);
		zone.AddComponent<ATriggerExitDetector>().onTriggerExit += (who) => log.Add("exit " + who.name);
		GameObject body = new GameObject("Body");
		body.AddComponent<Rigidbody>().useGravity = false;
		body.AddComponent<BoxCollider>();
		// A rigidbody is required for Unity to raise trigger events, and gravity is off so the
		// body stays where it is placed. It starts outside the zone so that its entry can be seen.
		body.transform.position = new Vector3(3f, 0f, 0f);

		Frames(1);
		body.transform.position = new Vector3(0.5f, 0f, 0f);
		// Two frames after the body moves inside, exactly one enter is logged.
		Frames(2);
		Assert.Equal(new[] { "enter Body" }, log);

		body.transform.position = new Vector3(3f, 0f, 0f);
		Frames(1);
		Assert.Equal(new[] { "enter Body", "exit Body" }, log);
	}
}
