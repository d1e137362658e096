/*
 * Tests the club stalking level: guards that patrol and spot Dexter, the block and counter fight,
 * injecting a guard or the suspect from behind, and the restart after Dexter is caught. Guards are
 * picked with StalkPlay.GuardNear. Dexter moves in short key steps inside Until loops, which stop
 * once a condition holds or a step limit runs out. Points such as (0, 0, 8) and (8, 0, 8) are
 * where the tests look for guards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StalkLocationTests
{
	private static DexterManager dexter
	{
		get { return DexterManager.instance; }
	}

	[Fact]
	public void AGuardPatrolsAndSpotsDexterInFrontButNotFromBehind()
	{
		Play play = new Play().ToStalkLocation();
		NPCGuard guard = StalkPlay.GuardNear(new Vector3(0f, 0f, 8f));
		// First waits until the guard walks away along +z, then sprints after him in 0.1 s steps,
		// at most 30, until within 3 units.
		play.Until(() => guard.transform.forward.z > 0.9f).Until(() => dexter.DistanceTo(guard) < 3f, "key W+LeftShift 0.1", 30);
		Assert.True(guard.transform.position.z > 9f);
		Assert.Equal(GuardState.Guarding, guard.state);

		// With no further input the wait lasts until the fight starts, by which point the guard
		// has turned to face -z.
		play.Until(() => dexter.IsActive(DexterBehaviour.Fight));
		Assert.True(guard.transform.forward.z < -0.9f);
		Assert.True(play.Shows("texture btn_fight") && play.Shows("texture btn_block"));
	}

	[Fact]
	public void DexterBlocksCountersInTheWindowAndThreeHitsDownAGuardForGood()
	{
		Play play = new Play().ToStalkLocation().Do("key W 0.7").Until(() => dexter.IsActive(DexterBehaviour.Fight));
		NPCGuard guard = StalkPlay.GuardNear(dexter.transform.position);
		int[] block = play.Rect("texture btn_block");
		// Holds the block button for 0.9 s, 20 pixels inside its corner, through the guard's
		// attack. Life staying at 1 shows that no damage got through.
		play.Do("hold " + (block[0] + 20) + " " + (block[1] + 20) + " 0.9");
		Assert.True(dexter.IsActive(DexterBehaviour.ReactBlock));
		Assert.Equal(1f, dexter.life);

		// Space presses counter once its button appears.
		play.WaitFor("texture btn_counter").Do("key Space");
		Assert.True(dexter.IsActive(DexterBehaviour.CounterPunch));
		play.Until(() => guard.IsActive(NPCBehaviourType.Hit), limit: 60);
		Assert.True(guard.IsActive(NPCBehaviourType.Hit));

		for (int hits = 2; hits <= 3; hits++)
		{
			Assert.NotEqual(GuardState.Dead, guard.state);
			// On the second pass Dexter waits for the guard's reaction to end and the fight to
			// resume before tapping. On the third pass the hits == 3 checks end both waits at
			// once, so the tap comes straight away.
			play.Until(() => hits == 3 || !guard.IsActive(NPCBehaviourType.Hit)).Until(() => hits == 3 || dexter.IsActive(DexterBehaviour.Fight)).Tap("texture btn_fight");
			// After the second hit the wait ends when the guard reacts. After the third it ends
			// when his reaction is over or he is dead.
			play.Until(() => guard.IsActive(NPCBehaviourType.Hit) == (hits == 2) || guard.state == GuardState.Dead, limit: 60);
		}
		play.Do("wait 3");
		Assert.True(guard.IsActive(NPCBehaviourType.Dead));
		Assert.Equal(GuardState.Dead, guard.state);
		Assert.Equal(1f, dexter.life);
		Assert.Equal(1, GameModel.Instance.stalkLocationModelData.guardsData.Count((g) => g.isDead));
	}

	[Fact]
	public void AGuardHitAgainDuringHisReactionReactsToTheEndOfTheSecondHit()
	{
		Play play = new Play().ToStalkLocation().Do("key W 0.7").Until(() => dexter.IsActive(DexterBehaviour.Fight));
		NPCGuard guard = StalkPlay.GuardNear(dexter.transform.position);
		// Hits are applied directly, half a second apart, so the second lands while the first
		// reaction is still playing.
		guard.Hit(ReactHitGuard.Left);
		play.Do("wait 0.5");
		guard.Hit(ReactHitGuard.Right);
		play.Do("wait 0.5");
		Assert.True(guard.IsActive(NPCBehaviourType.Hit));
	}

	[Fact]
	public void DexterInjectsAGuardFromBehindAndBeatenRestartsWithTheGuardStillDown()
	{
		Play play = new Play().ToStalkLocation();
		NPCGuard guard = StalkPlay.GuardNear(new Vector3(0f, 0f, 8f));
		// At 1.8 units behind the guard, E injects him.
		play.Until(() => guard.transform.forward.z > 0.9f).Until(() => dexter.DistanceTo(guard) < 1.8f, "key W+LeftShift 0.1", 30).Do("key E");
		Assert.Equal(GuardState.Dead, guard.state);
		Vector3 downed = GameModel.Instance.stalkLocationModelData.guardsData.Single((g) => g.isDead).positionDead;

		NPCGuard other = StalkPlay.GuardNear(new Vector3(8f, 0f, 8f));
		// Moves right until x passes 7, then back until z falls below 3.5, toward the second
		// guard.
		play.Until(() => dexter.transform.position.x > 7f, "key D 0.1", 40).Until(() => dexter.transform.position.z < 3.5f, "key S 0.1", 40);
		play.Until(() => dexter.IsActive(DexterBehaviour.Fight));
		play.WaitFor("You were careless and you were discovered.").Until(() => other.IsActive(NPCBehaviourType.Walking), limit: 100);
		Assert.True(other.IsActive(NPCBehaviourType.Walking));

		play.Do("wait 3");
		// Two loads of the club scene: the first entry and the restart.
		Assert.Equal(2, play.output.Count((line) => line == "load: StalkLocation_Club"));
		// After the reload, the nearest guard found stands more than 5 units from where the downed
		// guard lay.
		Assert.True(Vector3.Distance(StalkPlay.GuardNear(downed).transform.position, downed) > 5f);
	}

	[Fact]
	public void TheSuspectInjectedIsOnTheTableInTheKillRoom()
	{
		Play play = new Play().ToStalkLocation();
		SuspectManager suspect = GameObject.Find("Suspect").GetComponent<SuspectManager>();
		// Walks 1.5 s toward whichever side the suspect is on, then presses E to inject him.
		play.Do(suspect.transform.position.x < 0f ? "key A 1.5" : "key D 1.5", "key E");
		Assert.True(GameModel.Instance.stalkLocationModelData.suspectData.isDead);

		// Waits for the end-of-level message, then 5.5 s for the kill room to load.
		play.WaitFor(" is on your table. Now for the final stage of the ritual.").Do("wait 5.5");
		Assert.Equal("KillRoom", play.LastLoad);
	}
}
