using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : GameTest {

	/// <summary>
	/// Every ship not tagged Player, as a new list in the order Ships gives them.
	/// </summary>
	static List<ShipBuilder> Ais () {
		return Ships ().Where (s => !s.CompareTag ("Player")).ToList ();
	}

	/// <summary>
	/// Moves the AI ships far off the map and apart, out of the way and out of each other's sight.
	/// </summary>
	static List<ShipBuilder> Away () {
		List<ShipBuilder> ais = Ais ();
		for (int i = 0; i < ais.Count; i++) {
			// The AI ship at index i goes to (200 + 100·i, 200): the first sits at x 200 and the
			// second at x 300, so each AI is 100 units from the next.
			ais[i].transform.position = new Vector3 (200 + 100 * i, 200, 0);
		}
		return ais;
	}

	/// <summary>
	/// The condition is tested before every step and once more at the end, so a condition that
	/// turns true on the last allowed frame still passes; with seconds at 0 no frame is stepped.
	/// </summary>
	static bool Until (Func<bool> done, float seconds) {
		for (float end = Time.time + seconds; !done () && Time.time < end;) {
			Engine.Step ();
		}
		return done ();
	}

	static GameObject Place (string code, Vector3 at) {
		// The object is taken from the pool by its code and then moved, so any behaviour that runs
		// on the next frame sees the new position.
		GameObject go = ObjectFactory.Instance.RequestObjectFromPoolCode (code);
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// A player's ball fired from ahead of the ship through its length.
	/// </summary>
	static void Rake (ShipBuilder ship) {
		// The segment runs from 3 units ahead of the ship along its up direction to 3 units behind
		// it, 6 units in all, and the half-second wait gives the ball time to land.
		Shoot ("Player", ship.transform.position + ship.transform.up * 3, ship.transform.position - ship.transform.up * 3);
		Wait (0.5f);
	}

	static CannonBallBehaviour Ball (Func<CannonBallBehaviour, bool> which) {
		// Returns null when no active ball matches, which is what the Until calls poll for.
		return Engine.Objects.Select (g => g.GetComponent<CannonBallBehaviour> ()).FirstOrDefault (b => b != null && b.gameObject.activeSelf && which (b));
	}

	/// <summary>
	/// Whether an active object of that name lies within a frame of a ball's flight of the point.
	/// </summary>
	static bool ActiveAt (string name, Vector3 at) {
		// The Vector2 conversion drops z, so only the x, y distance counts.
		return Engine.Objects.Any (g => g.activeSelf && g.name == name && Vector2.Distance (g.transform.position, at) <= 0.4f);
	}

	/// <summary>
	/// Positive when b lies counter-clockwise of a.
	/// </summary>
	static float Turn (Vector3 a, Vector3 b) {
		// This is the z part of the cross product: for a = (0, 1) and b = (-1, 0) it gives 0·0 −
		// 1·(−1) = 1, so b lies counter-clockwise of a.
		return a.x * b.y - a.y * b.x;
	}

	/// <summary>
	/// Hands a pickup's callback the ship, as the pickup does when the ship takes it.
	/// </summary>
	static void Take (string code, ShipBuilder ship) {
		// The pickup's callback is called directly, with no collision, so the test controls which
		// ship takes the pickup.
		ObjectFactory.Instance.RequestObjectFromPoolCode (code).GetComponent<TriggerCallback> ().Callback (ship.transform);
	}

	static string Message () {
		return RoomMessage.instance.UIText.text;
	}

	[Fact]
	public void J9_RoomHasThePlayerAndNamedAIsAndReportsASunkAI () {
		// A fresh manager makes the game index start at 1 for this load.
		Globals.sscManager = new StoreScoreCoinManager ();
		Globals.PlayerShipType = 2;
		Globals.PlayerName = "Anne";
		Load (1);
		ShipBuilder player = Player ();
		Assert.Equal ("ManWar(Clone)", player.name);
		Assert.Equal ("ANNE", Commands.ShipName (player));
		Assert.Equal (1, Globals.sscManager.GetGameIndex ());
		List<string> names = Ais ().Select (Commands.ShipName).ToList ();
		// There are at least five AI ships, and no two share a name.
		Assert.True (names.Count >= 5);
		Assert.Equal (names.Count, names.Distinct ().Count ());
		ShipBuilder ai = Ais () [0];
		string name = Commands.ShipName (ai);
		ai.HP.ApplyDamage (1000);
		Assert.True (Until (() => Message () == name + " WAS DESTROYED", 3));
		// After the sinking is reported, the same ship must either respawn or leave within 8 s.
		Assert.True (Until (() => Message () == name + " RESPAWNED" || Message () == name + " LEFT THE ROOM", 8));
		// Respawning the player has to reset the 5 points just added to the session score and
		// raise the game index to 2.
		SessionScoreCoin.sessionInst.AddScore (5);
		Find<CreateShips> ("CreateShips").RespawnPlayer ();
		Assert.Equal ("ANNE JOINED THE ROOM", Message ());
		Assert.Equal (2, Globals.sscManager.GetGameIndex ());
		Assert.Equal (0, SessionScoreCoin.sessionInst.GetScore ());
	}

	[Fact]
	public void J10_OneTouchTurnsThePlayerToItsSide () {
		Load (1);
		Away ();
		Transform player = Player ().transform;
		player.position = new Vector3 (-20, 0, 0);
		Vector3 up = player.up;
		// With no touch input, the ship sails 0.7 units along its heading in 1 s and keeps that
		// heading within 1°.
		Wait (1);
		Assert.True (Vector3.Distance (player.position, new Vector3 (-20, 0, 0) + up * 0.7f) < 0.2f);
		Assert.True (Vector3.Angle (up, player.up) < 1);
		Commands.Execute ("touch right");
		Wait (0.5f);
		// A negative Turn means the heading swung clockwise.
		Assert.True (Turn (up, player.up) < -0.1f);
		up = player.up;
		Commands.Execute ("touch left");
		Wait (0.5f);
		Assert.True (Turn (up, player.up) > 0.1f);
		Transform hull = Scenes.Child (player, "Hull");
		// While turning, the hull leans: its right axis gains a z part. Within 1 s of release the
		// hull is level again.
		Assert.True (Math.Abs (hull.right.z) > 0.1f);
		Commands.Execute ("touch none");
		Wait (1);
		Assert.True (Math.Abs (hull.right.z) < 0.02f);
	}

	[Fact]
	public void J11_TwoTouchesFireABallThatSplashesAtItsRange () {
		Load (1);
		Away ();
		ShipBuilder player = Player ();
		player.transform.position = new Vector3 (-20, -20, 0);
		// Time passes here before the shot is fired.
		Wait (1.6f);
		Commands.Execute ("touch both");
		CannonBallBehaviour ball = null;
		// The assignment inside the lambda keeps the found ball for the checks that follow.
		Assert.True (Until (() => (ball = Ball (b => Field<string> (b, "shootedTag") == "Player")) != null, 1));
		Commands.Execute ("touch none");
		Transform slot = Scenes.Child (player.transform, "Cannon0");
		Vector3 to = Field<Vector3> (ball, "toPos");
		// The ball leaves 0.8 units along Cannon0's up direction, and it lands between 7.39 and
		// 8.61 units from the slot.
		Assert.True (Vector3.Distance (Field<Vector3> (ball, "startPos"), slot.position + slot.up * 0.8f) < 0.01f);
		Assert.InRange (Vector3.Distance (slot.position, to), 7.39f, 8.61f);
		Assert.True (Until (() => !ball.gameObject.activeSelf, 2));
		Assert.True (ActiveAt ("Ripple(Clone)", to));
		// A shot landing at (18, 14) must leave a SandRipple rather than the plain Ripple seen
		// above.
		Shoot ("Player", new Vector3 (18, 10, 0), new Vector3 (18, 14, 0));
		Wait (0.5f);
		Assert.True (ActiveAt ("SandRipple(Clone)", new Vector3 (18, 14, 0)));
	}

	[Fact]
	public void J12_PlayersHitsPayAndItsSinkPaysTheTypeScore () {
		Globals.sscManager = new StoreScoreCoinManager ();
		Load (1);
		ShipBuilder ai = Away () [0];
		Player ().transform.position = new Vector3 (-40, 40, 0);
		ai.transform.position = new Vector3 (-20, -20, 0);
		// The full HP is read before any damage, so each later check is relative to it.
		float full = Field<float> (ai.HP, "HP");
		Rake (ai);
		// One rake costs 10 HP, and right after the hit the health fill is below the DamageBar's x
		// scale.
		Assert.Equal (full - 10, Field<float> (ai.HP, "HP"));
		Assert.True (Commands.HealthFill (ai) < Scenes.Child (Commands.Marker (ai), "DamageBar").localScale.x);
		Assert.Equal ("1", TextOf ("ScoreText"));
		Assert.Equal ("1", TextOf ("CoinText"));
		// This leaves 10 HP, with smoke showing, so the next 10-point rake sinks the ship.
		ai.HP.ApplyDamage (full - 20);
		Assert.True (ai.HP.SmokeDamage.activeSelf);
		Rake (ai);
		Assert.True (ActiveAt ("ShipExplosion(Clone)", ai.transform.position));
		// Coins come to 1 per hit plus 10 for the sink, making 11. The score is 1 plus the type
		// score: a Galleon (first letter G) gives "11", a name starting with C gives "21", and any
		// other gives "31".
		Assert.Equal ("11", TextOf ("CoinText"));
		Assert.Equal ((1 + (ai.name[0] == 'C' ? 20 : ai.name[0] == 'G' ? 10 : 30)).ToString (), TextOf ("ScoreText"));
		Assert.True (Until (() => !ai.gameObject.activeSelf, 2));
	}

	[Fact]
	public void J13_BullyTurnsOnThePlayerAndRichieGoesForACoin () {
		Load (1);
		Away ();
		Transform player = Player ().transform;
		player.position = new Vector3 (-40, 40, 0);
		Transform bully = ShipFactory.Instance.OrderShip (ShipFactory.ShipType.Galleon, ShipFactory.ShipControllerType.BullyAIController, false, "Bully").transform;
		Transform richie = ShipFactory.Instance.OrderShip (ShipFactory.ShipType.ManWar, ShipFactory.ShipControllerType.RichieAIController, false, "Richie").transform;
		bully.position = new Vector3 (20, -30, 0);
		richie.position = new Vector3 (26, -30, 0);
		// The coin lies 7 units above Richie, and within 0.3 s Richie's chosen position must be
		// exactly the coin's position.
		GameObject coin = Place ("Coin", new Vector3 (26, -23, 0));
		Rake (bully.GetComponent<ShipBuilder> ());
		Wait (0.3f);
		Assert.Equal ((Vector2) coin.transform.position, Field<Vector2> (richie.GetComponent<RichieAIController> (), "randomChoosePos"));
		// Once hit by the player, Bully faces the player within 10°.
		Assert.True (Vector3.Angle (bully.up, player.position - bully.position) < 10);
		// With the player 4 units ahead of Bully, Bully must fire a ball from within 2.5 units of
		// itself, and its chosen position must lie on the player.
		player.position = bully.position + bully.up * 4;
		Assert.True (Until (() => Ball (b => Vector2.Distance (Field<Vector3> (b, "startPos"), bully.position) < 2.5f) != null, 2));
		Assert.True (Vector2.Distance (player.position, Field<Vector2> (bully.GetComponent<BullyAIController> (), "randomChoosePos")) < 0.5f);
	}

	[Fact]
	public void J14_ACoinPaysThePlayerOnceAndABoosterLastsItsTime () {
		Globals.sscManager = new StoreScoreCoinManager ();
		Load (1);
		Away ();
		ShipBuilder player = Player ();
		player.transform.position = new Vector3 (-35, 20, 0);
		// The coin sits 3 units and the booster 6 units ahead, on the ship's path, so sailing on
		// reaches both.
		Place ("Coin", player.transform.position + player.transform.up * 3);
		Place ("MobilityBooster", player.transform.position + player.transform.up * 6);
		Assert.True (Until (() => TextOf ("CoinText") == "1", 2));
		Assert.Contains (Engine.Objects, g => g.activeSelf && g.name == "CoinAnim(Clone)");
		Assert.True (Until (() => TextOf ("BoosterText") == "FULL SAILS", 2));
		// The booster raises max speed to 4.5, which is 1.5 × the 3 it returns to after 10.1 s,
		// when BoosterText is also empty again.
		Assert.Equal (4.5f, player.Movement.MaxSpeed, 3);
		Wait (10.1f);
		Assert.Equal (1, Globals.sscManager.GetBalance ());
		Assert.Equal ("", TextOf ("BoosterText"));
		Assert.Equal (3f, player.Movement.MaxSpeed, 3);
		// An active coin must also exist within 30 units of the origin.
		Assert.Contains (Engine.Objects, g => g.activeSelf && g.name == "Coin(Clone)" && g.transform.position.magnitude <= 30);
	}

	[Fact]
	public void J15_CameraFollowsThePlayerAndNearbyShipsWithinTheBordersAndShakes () {
		Globals.PlayerShipType = 2;
		Load (1);
		List<ShipBuilder> ais = Away ();
		ShipBuilder ai = ais[0], other = ais[1];
		Transform player = Player ().transform, rig = Find<Transform> ("CameraRig"), camera = Camera.main.transform;
		// Both controllers are switched off so these ships stay where they are placed.
		Player ().Controller.enabled = other.Controller.enabled = false;
		player.position = new Vector3 (-35, 20, 0);
		other.transform.position = new Vector3 (-35, -10, 0);
		Wait (3);
		Assert.True (Vector2.Distance (rig.position, player.position) < 0.5f);
		Assert.Equal (10, Camera.main.orthographicSize, 1);
		other.transform.position = new Vector3 (-27, 20, 0);
		Wait (3);
		// With the other ship 8 units to the right, the rig centres on the midpoint (−31, 20).
		Assert.True (Vector2.Distance (rig.position, new Vector2 (-31, 20)) < 0.5f);
		player.position = new Vector3 (44, 44, 0);
		Wait (2);
		// Near the corner the rig is held at x = 45 − 10·1080/1920 = 39.375 and y = 35.
		Assert.Equal (45 - 10 * 1080f / 1920, rig.position.x, 2);
		Assert.Equal (35, rig.position.y, 2);
		Assert.Equal (Vector3.zero, camera.localPosition);
		ai.transform.position = player.position + Vector3.right * 6;
		// A ship sinking 6 units away shakes the camera on the very next frame, and the shake is
		// over within 1 s.
		ai.HP.ApplyDamage (1000);
		Engine.Step ();
		Assert.NotEqual (Vector3.zero, camera.localPosition);
		Wait (1);
		Assert.Equal (Vector3.zero, camera.localPosition);
	}

	[Fact]
	public void J16_MarkersFollowTheirShipsOrPointToThem () {
		Load (1);
		Away ();
		Player ().transform.position = Vector3.zero;
		Wait (0.5f);
		foreach (ShipBuilder ship in Ships ()) {
			RectTransform marker = (RectTransform) Commands.Marker (ship);
			Vector3 v = Camera.main.WorldToViewportPoint (ship.transform.position + Vector3.up * 1.6f);
			bool off = v.x < 0 || v.x > 1 || v.y < 0 || v.y > 1;
			// The expected marker position is the point 1.6 units above the ship, in screen
			// pixels, kept 60 px inside each edge and divided by the canvas scale. For example,
			// v.x = 1.3 on a 1920-wide screen gives 2496, which is clamped to 1860.
			Vector2 expected = new Vector2 (Mathf.Clamp (v.x * Screen.width, 60, Screen.width - 60), Mathf.Clamp (v.y * Screen.height, 60, Screen.height - 60)) / CanvasScaler.GetCanvasScale ();
			Assert.True (Vector2.Distance (expected, marker.anchoredPosition) < 0.5f);
			Assert.Equal (ship.CompareTag ("Player") ? "AllyUIBar(Clone)" : "EnemyUIBar(Clone)", marker.name);
			// After Away, only the player's marker is on screen. An off-screen marker shows only
			// its arrow, pointing from the camera toward the ship within 5°, while an on-screen
			// marker shows only its LifeUI.
			Assert.Equal (!ship.CompareTag ("Player"), off);
			Transform arrow = Scenes.Child (marker, "Arrow");
			Assert.Equal (off, arrow.gameObject.activeSelf);
			Assert.True (!off || Vector3.Angle (arrow.rotation * Vector3.right, (Vector2) (ship.transform.position - Camera.main.transform.position)) < 5);
			Assert.Equal (!off, Scenes.Child (marker, "LifeUI").gameObject.activeSelf);
		}
	}

	[Fact]
	public void J17_SinkingEndsTheGameWithItsScoreCoinsAndEvent () {
		StoreScoreCoinManager manager = Globals.sscManager = new StoreScoreCoinManager ();
		Load (1);
		SessionScoreCoin.sessionInst.AddScore (7);
		manager.AddCoin (3);
		// Error output is captured during the sinking so the test can check that nothing
		// mentioning CameraController was written.
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter ();
		Console.SetError (errors);
		Player ().HP.ApplyDamage (1000);
		Assert.False (Shown ("EndGame"));
		Wait (2);
		Console.SetError (stderr);
		Assert.DoesNotContain ("CameraController", errors.ToString ());
		Assert.Equal ("7", TextOf ("EndScoreText"));
		Assert.Equal ("3", TextOf ("EndCoinsText"));
		Assert.Equal (7, manager.GetHighScore ());
		// Exactly one gameover event must be tracked, with these values.
		Dictionary<string, string> gameOver = Tracked ("gameover").Single ();
		Assert.Equal ("7", gameOver[Globals.GA_SCORE]);
		Assert.Equal ("3", gameOver[Globals.GA_COINS_GAINED]);
		Assert.Equal ("1", gameOver[Globals.GA_GAME_INDEX]);
		Assert.Equal ("0", gameOver[Globals.GA_SHIP_TYPE]);
		Assert.Equal ("1", gameOver[Globals.GA_DURATION]);
		Assert.Equal ("0", gameOver[Globals.GA_SHIP_HIT]);
		Assert.Equal ("0", gameOver[Globals.GA_SHIP_SUNK]);
		Click ("PlayAgainButton");
		Assert.Equal ("Battle", SceneManager.GetActiveScene ().name);
		Assert.False (Shown ("EndGame"));
		// One frame is stepped after the reload before the new player is sunk.
		Engine.Step ();
		Player ().HP.ApplyDamage (1000);
		Wait (2);
		Click ("MenuButton");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void J18_LostConnectionShowsThePopupThatGoesHome () {
		Load (1);
		Wait (1);
		Assert.False (Shown ("NoConnectionPopup"));
		// Once offline, the popup has to appear within 6 s.
		Online = false;
		Assert.True (Until (() => Shown ("NoConnectionPopup"), 6));
		Click ("HomeButton");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void J19_TheLatestMessageShowsInUpperCaseForThreeSeconds () {
		Load (1);
		string shown = Message ();
		Assert.EndsWith (" JOINED THE ROOM", shown);
		Assert.Equal (shown.ToUpperInvariant (), shown);
		// The message is still shown at 2.9 s and gone by 3.1 s.
		Wait (2.9f);
		Assert.True (Shown ("RoomMessageText"));
		Wait (0.2f);
		Assert.False (Shown ("RoomMessageText"));
	}

	[Fact]
	public void J20_SceneryMovesAndEffectsSwitchOff () {
		Load (1);
		// A 300 fps frame takes 1000/300 ≈ 3.3 ms.
		Assert.Equal ("3.3 ms (300 fps)", GUI.LastLabel);
		Material water = Find<SpriteRenderer> ("Water").sharedMaterial;
		Vector4 wave = water.GetVector ("_WaveOffset");
		MeshFilter island = Find<MeshFilter> ("Island");
		// The stub's vertices getter returns a copy, so this saved array keeps the starting
		// vertices to compare with later.
		Vector3[] vertices = island.mesh.vertices;
		Transform cloud = Find<Transform> ("Cloud0");
		Vector3 at = cloud.position;
		GameObject smoke = ObjectFactory.Instance.RequestObjectFromPoolCode ("SmokePool");
		// The smoke is still active at 0.9 s and off by 1.1 s.
		Wait (0.9f);
		Assert.True (smoke.activeSelf);
		Wait (0.2f);
		Assert.False (smoke.activeSelf);
		Assert.NotEqual (wave, water.GetVector ("_WaveOffset"));
		Assert.NotEqual (vertices, island.mesh.vertices);
		// No vertex moves more than 0.3 units in x, and the cloud drifts 0.33 units in x and 0.11
		// in y over the 1.1 s.
		Assert.All (island.mesh.vertices.Zip (vertices), v => Assert.InRange (v.First.x - v.Second.x, -0.3f, 0.3f));
		Assert.Equal (0.33f, cloud.position.x - at.x, 2);
		Assert.Equal (0.11f, cloud.position.y - at.y, 2);
		CannonBallBehaviour ball = Shoot ("Player", new Vector3 (-30, -30, 0), new Vector3 (-30, -22, 0));
		Transform shadow = Scenes.Child (ball.transform, "BallShadow");
		while (ball.gameObject.activeSelf) {
			Engine.Step ();
			// On every frame of the ball's flight, its shadow stays between 0.1 and 0.68 units
			// from it.
			Assert.InRange (Vector3.Distance (shadow.position, ball.transform.position), 0.1f, 0.68f);
		}
	}

	[Fact]
	public void ASunkAIsShipAndMarkerGoToTheirNewOwnersOnly () {
		Load (1);
		ShipBuilder ai = Ais () [0];
		Transform marker = Commands.Marker (ai);
		string name = Commands.ShipName (ai);
		ShipFactory.ShipType type = (ShipFactory.ShipType) Enum.Parse (typeof (ShipFactory.ShipType), ai.name.Replace ("(Clone)", ""));
		ai.Controller.DestroyShip ();
		Assert.True (Until (() => Message () == name + " WAS DESTROYED", 3));
		// The message is cleared so that a report seen afterwards cannot be the earlier one.
		RoomMessage.instance.AddMessage ("-");
		// (type + 1) % 3 gives a different ship type, and the newcomer of that type must take over
		// the sunk ship's marker. The second ship of the same type gets the sunk ship's GameObject
		// but not its marker.
		ShipBuilder newcomer = ShipFactory.Instance.OrderShip ((ShipFactory.ShipType) (((int) type + 1) % 3), ShipFactory.ShipControllerType.SimpleAIController, false, "Newcomer").GetComponent<ShipBuilder> ();
		ShipMainController second = ShipFactory.Instance.OrderShip (type, ShipFactory.ShipControllerType.SimpleAIController, false, "Second");
		Engine.Step ();
		Assert.Same (marker, Commands.Marker (newcomer));
		Assert.Same (ai.gameObject, second.gameObject);
		Assert.NotSame (marker, Commands.Marker (ai));
		Assert.Equal ("NEWCOMER", Commands.ShipName (newcomer));
		second.DestroyShip ();
		// Sinking the reused ship must not report the old name again.
		Assert.False (Until (() => Message () == name + " WAS DESTROYED", 2));
	}

	[Fact]
	public void AIThatJoinsLaterIsReportedWhenItSinks () {
		Load (1);
		List<string> first = Ais ().Select (Commands.ShipName).ToList ();
		ShipBuilder late = null;
		// This waits up to 95 s for an AI whose name was not in the first list.
		Assert.True (Until (() => (late = Ais ().FirstOrDefault (s => !first.Contains (Commands.ShipName (s)))) != null, 95));
		string name = Commands.ShipName (late);
		RoomMessage.instance.AddMessage ("-");
		late.Controller.DestroyShip ();
		// Removing the name has to leave one of the three report endings.
		Assert.True (Until (() => new[] { " WAS DESTROYED", " RESPAWNED", " LEFT THE ROOM" }.Contains (Message ().Replace (name, "")), 9));
	}

	[Fact]
	public void J22_PausingTheBattleQuits () {
		Load (1);
		Engine.SendPause (false);
		Assert.False (Engine.QuitRequested);
		Engine.SendPause (true);
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void SimpleAITargetsTheNearestShipAndRichieAShipWhenNoPickupIsNear () {
		Load (1);
		List<ShipBuilder> ais = Away ();
		ShipMainController simple = ShipFactory.Instance.OrderShip (ShipFactory.ShipType.Galleon, ShipFactory.ShipControllerType.SimpleAIController, false, "S");
		ShipMainController richie = ShipFactory.Instance.OrderShip (ShipFactory.ShipType.ManWar, ShipFactory.ShipControllerType.RichieAIController, false, "R");
		// ais[1] is 5 units from Simple, and ais[0] is 15 units from both Simple and Richie.
		// Richie's other ships are about 30 units away.
		simple.transform.position = new Vector3 (-200, -200, 0);
		richie.transform.position = new Vector3 (-200, -170, 0);
		ais[0].transform.position = new Vector3 (-200, -185, 0);
		ais[1].transform.position = new Vector3 (-195, -200, 0);
		Wait (0.2f);
		Assert.Equal (ais[1].gameObject, Field<GameObject> (simple, "Target"));
		Assert.Equal (ais[0].gameObject, Field<GameObject> (richie, "Target"));
		GameObject sunk = new GameObject ("Sunk"), gone = new GameObject ("Gone");
		sunk.transform.position = simple.transform.position;
		sunk.SetActive (false);
		UnityEngine.Object.DestroyImmediate (gone);
		// Each candidate list mixes ais[0] with an inactive object at Simple's own position
		// (distance 0) and, in the second list, a destroyed one; in either order, ChooseTarget
		// must pick ais[0].
		foreach (GameObject[] seen in new[] { new[] { sunk, ais[0].gameObject }, new[] { ais[0].gameObject, gone, sunk } }) {
			Scenes.FieldOf (simple, "inserted").SetValue (simple, seen.ToList ());
			typeof (ShipAIController).GetMethod ("ChooseTarget", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (simple, null);
			Assert.Equal (ais[0].gameObject, Field<GameObject> (simple, "Target"));
		}
	}

	[Fact]
	public void BoostersActOnTheShipThatTakesThemAndOnlyThePlayersShowAMessage () {
		Load (1);
		ShipBuilder player = Player (), ai = Away () [0];
		// 50 damage followed by the life booster leaves 80 HP, and with invincibility a further 50
		// damage still leaves 80.
		player.HP.ApplyDamage (50);
		Take ("LifeBooster", player);
		Assert.Equal (80f, Field<float> (player.HP, "HP"));
		Assert.Equal ("LIFE RESTORED", TextOf ("BoosterText"));
		Take ("InvincibilityBooster", player);
		player.HP.ApplyDamage (50);
		Assert.Equal (80f, Field<float> (player.HP, "HP"));
		Assert.Equal ("INVULNERABILITY", TextOf ("BoosterText"));
		Take ("RangeBooster", player);
		Assert.Equal (0.15f, player.Cannon.CannonSlotFireRateOvverride, 3);
		Assert.Equal ("BARRAGE FIRE", TextOf ("BoosterText"));
		float speed = ai.Movement.MaxSpeed;
		// The AI's max speed rises by 1.5×, yet the text still shows the player's last booster,
		// because only the player's boosters show a message.
		Take ("MobilityBooster", ai);
		Assert.Equal (speed * 1.5f, ai.Movement.MaxSpeed, 3);
		Assert.Equal ("BARRAGE FIRE", TextOf ("BoosterText"));
	}
}
