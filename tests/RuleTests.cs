/*
 * Battle-scene tests of the ship rules: health and damage, the cannon slots' shared cooldown and
 * reload, the coins and score paid for hits, AI churn and respawn, and timed boosters. They load
 * scene 1 and then read private fields through Field or set them through Scenes.Set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {

	static float HpOf (ShipBuilder ship) {
		// Reads the private HP field of the ship's Health component.
		return Field<float> (ship.HP, "HP");
	}

	/// <summary>
	/// Loads the battle and moves the player's ship far from the AI ships, out of their range.
	/// </summary>
	static ShipBuilder Alone () {
		Load (1);
		ShipBuilder player = Player ();
		// y = 300 keeps the player out of the AI ships' range, so no shots from them change the
		// timing or health being checked.
		player.transform.position = new Vector3 (0, 300, 0);
		return player;
	}

	[Fact]
	public void HealthSkipsInvincibleAndDyingShipsSmokesAtHalfAndOnlyTheSinkingHitCounts () {
		Load (1);
		ShipBuilder player = Player (), ai = Ships ().First (s => s != player);
		Health hp = player.HP;
		hp.MakeShipInvincible ();
		// The invincible ship takes no damage from 500 and stays at its full 80.
		Assert.False (hp.ApplyDamage (500));
		Assert.Equal (80, HpOf (player));
		hp.MakeShipDamagable ();
		Assert.False (hp.ApplyDamage (39));
		Assert.False (hp.SmokeDamage.activeSelf);
		// After 39 + 1 damage the ship is at 40 of 80, half its health, and the smoke turns on.
		Assert.False (hp.ApplyDamage (1));
		Assert.True (hp.SmokeDamage.activeSelf);
		Assert.False (hp.ApplyDamage (39));
		// The ship has 1 left, so 5 sinks it and returns true. Further damage to the dying ship
		// returns false.
		Assert.True (hp.ApplyDamage (5));
		Assert.False (hp.ApplyDamage (5));
		float full = HpOf (ai);
		ai.Controller.DestroyShip ();
		Assert.False (ai.HP.ApplyDamage (10));
		Assert.Equal (full, HpOf (ai));
	}

	[Fact]
	public void CannonsShareACooldownFireInTurnAndReloadEach () {
		CannonController cannon = Alone ().Cannon;
		CannonShooter[] slots = Field<CannonShooter[]> (cannon, "CannonShooters");
		// 1.6 s is long enough for both slots to be ready at the start.
		Wait (1.6f);
		Assert.True (slots[0].IsCannonReady () && slots[1].IsCannonReady ());
		cannon.Fire ();
		// The second Fire is blocked by the shared cooldown, so slot 1 stays ready.
		cannon.Fire ();
		Assert.False (slots[0].IsCannonReady ());
		Assert.True (slots[1].IsCannonReady ());
		Wait (0.3f);
		cannon.Fire ();
		Assert.False (slots[1].IsCannonReady ());
		Wait (0.3f);
		cannon.Fire ();
		// Slot 0 is still reloading, so this Fire doesn't go off and the counter stays at 1.
		Assert.Equal (1, Field<int> (cannon, "cannonCounter"));
		Wait (0.8f);
		// Slot 0 fired 1.4 s ago and is still reloading. At 1.6 s it is ready.
		Assert.False (slots[0].IsCannonReady ());
		Wait (0.2f);
		Assert.True (slots[0].IsCannonReady ());
		// With a 0.5 s override, slot 1 is ready again within 0.6 s.
		cannon.CannonSlotFireRateOvverride = 0.5f;
		cannon.Fire ();
		Assert.False (slots[1].IsCannonReady ());
		Wait (0.6f);
		Assert.True (slots[1].IsCannonReady ());
	}

	static void Shoot (string shooterTag, ShipBuilder target) {
		// Fires from the target's own position toward its up direction. The Step below lets the
		// hit happen before the tally is read.
		Shoot (shooterTag, target.transform.position, target.transform.position + target.transform.up);
		Engine.Step ();
	}

	[Fact]
	public void PlayersHitsAndSinksPayByTypeAndOthersShotsPayNothing () {
		Globals.sscManager = new StoreScoreCoinManager ();
		Load (1);
		SessionScoreCoin session = SessionScoreCoin.sessionInst;
		ShipBuilder ai = Ships ().First (s => !s.CompareTag ("Player"));
		ShipBuilder[] targets = new[] { ShipFactory.ShipType.Galleon, ShipFactory.ShipType.Carrack, ShipFactory.ShipType.ManWar }
			.Select (type => ShipFactory.Instance.OrderShip (type, ShipFactory.ShipControllerType.SimpleAIController, false, "T").GetComponent<ShipBuilder> ())
			.Append (ai).ToArray ();
		for (int i = 0; i < targets.Length; i++) {
			targets[i].transform.position = new Vector3 (300 + 20 * i, 0, 0);
		}
		System.Func<int[]> tally = () => new[] { Globals.sscManager.GetBalance (), session.GetScore (), session.GetHits (), session.GetSkunk () };
		int[] start = tally ();
		Shoot ("Ship", targets[3]);
		// Setting Life to 10 makes the next hit sink the ship. A sink by a non-player shooter
		// still pays nothing.
		targets[3].HP.Life = 10;
		Shoot ("Ship", targets[3]);
		Assert.True (targets[3].Controller.IsShipDying ());
		Assert.Equal (start, tally ());
		Shoot ("Player", targets[0]);
		// A single player hit leaves the galleon at 110 and adds 1 to the balance, the score and
		// the hits.
		Assert.Equal (110, HpOf (targets[0]));
		Assert.Equal (new[] { 1, 1, 1, 0 }, tally ().Zip (start, (a, b) => a - b));
		int[] sinkScores = { 10, 20, 30 };
		for (int i = 0; i < 3; i++) {
			int[] before = tally ();
			targets[i].HP.Life = 10;
			Shoot ("Player", targets[i]);
			// Each sink pays 10 coins, adds 1 to the skunk count and scores 10 for the galleon, 20
			// for the carrack and 30 for the man of war.
			Assert.Equal (new[] { 10, sinkScores[i], 0, 1 }, tally ().Zip (before, (a, b) => a - b));
		}
	}

	[Fact]
	public void ChurnGrowsByControllerEachSpawnResetsToBaseAndEndsRespawning () {
		AIStruct simple = new AIStruct { AIControllerType = ShipFactory.ShipControllerType.SimpleAIController };
		AIStruct richie = new AIStruct { AIControllerType = ShipFactory.ShipControllerType.RichieAIController };
		AIStruct bully = new AIStruct { AIControllerType = ShipFactory.ShipControllerType.BullyAIController };
		Assert.True (simple.IsFree ());
		simple.CalculateChurnValue ();
		richie.CalculateChurnValue ();
		bully.CalculateChurnValue ();
		bully.CalculateChurnValue ();
		Assert.False (simple.IsFree ());
		// One call gives 20 for simple and 10 for richie, and two calls give 40 for bully.
		Assert.Equal (new[] { 20, 10, 40 }, new object[] { simple, richie, bully }.Select (a => Field<int> (a, "churnValue")));
		simple.CalculateChurnValue ();
		// ResetChurn puts simple back at its one-call value of 20 and makes it free again.
		simple.ResetChurn ();
		Assert.True (simple.IsFree ());
		Assert.Equal (20, Field<int> (simple, "churnValue"));
		for (int i = 1; i < 9; i++) {
			richie.CalculateChurnValue ();
		}
		// After nine calls, richie respawns at least once in 500 tries. After the tenth call it
		// never does.
		Assert.Contains (true, Enumerable.Range (0, 500).Select (i => richie.ShouldRespawn ()).ToList ());
		richie.CalculateChurnValue ();
		Assert.DoesNotContain (true, Enumerable.Range (0, 500).Select (i => richie.ShouldRespawn ()).ToList ());
	}

	/// <summary>
	/// A boost that lasts one second instead of ten, to keep the test short.
	/// </summary>
	static BoosterEffector Short (BoosterEffector effector) {
		// Both the length of the boost and its running counter are set, so the effector ends after
		// one second.
		Scenes.Set (effector, "BoostTimeEffect", 1f);
		return Scenes.Set (effector, "timeCounter", 1f);
	}

	[Fact]
	public void BoostOfARunningCodeRestartsItsTimeAndAllRevertOnDisable () {
		ShipBuilder player = Alone ();
		BoosterChecker checker = player.GetComponent<BoosterChecker> ();
		checker.AddBooster (Short (new FireRateEffector (player.Cannon)));
		checker.AddBooster (new InvincibleEffector (player.HP));
		checker.AddBooster (new MovementEffector (player.Movement));
		Wait (0.6f);
		// A second fire-rate booster of the same kind restarts the running one's time. So at 1.2 s
		// the rate is still 0.15, and at 1.8 s it is back to 1.5.
		checker.AddBooster (new FireRateEffector (player.Cannon));
		Wait (0.6f);
		Assert.Equal (0.15f, player.Cannon.CannonSlotFireRateOvverride, 4);
		Wait (0.6f);
		Assert.Equal (1.5f, player.Cannon.CannonSlotFireRateOvverride, 4);
		// The invincibility and movement boosters are still running, since only the fire-rate one
		// was shortened.
		Assert.False (Field<bool> (player.HP, "isDamagable"));
		Assert.Equal (4.5f, player.Movement.MaxSpeed, 4);
		// Disabling the ship reverts every running booster: the ship can take damage again and its
		// speed is back at 3.
		player.gameObject.SetActive (false);
		Assert.True (Field<bool> (player.HP, "isDamagable"));
		Assert.Equal (3f, player.Movement.MaxSpeed, 4);
		player.gameObject.SetActive (true);
		// After the ship is enabled again, a new booster applies, which shows that disabling also
		// cleared the booster list.
		checker.AddBooster (new MovementEffector (player.Movement));
		Assert.Equal (4.5f, player.Movement.MaxSpeed, 4);
	}
}
