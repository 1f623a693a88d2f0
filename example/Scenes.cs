// The two scenes, built in code in place of the engine's scene files: each object holds the values
// the scene would give it, private [SerializeField] fields included. Art and sound are blank
// placeholders; the game's rules stay in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class Scenes {

	/// <summary>
	/// Cannonballs get their masks from these layers: 1 &lt;&lt; 8 is 256 for ships and 1 &lt;&lt;
	/// 9 is 512 for land.
	/// </summary>
	public const int ShipLayer = 8, LandLayer = 9;

	/// <summary>
	/// Menu is index 0 and Battle is index 1, so Program's LoadScene(0) opens the menu.
	/// </summary>
	public static void Register () {
		Engine.RegisterScene (0, "Menu", BuildMenu);
		Engine.RegisterScene (1, "Battle", BuildBattle);
	}

	/// <summary>
	/// A field of the target's type or its bases, private [SerializeField] ones included.
	/// </summary>
	public static FieldInfo FieldOf (object target, string field) {
		// DeclaredOnly limits each lookup to one type, so the loop climbs base types itself; that
		// is how a private field declared in a base class is found. An unknown name throws while
		// the scene is being built rather than leaving a default value.
		for (Type t = target.GetType (); t != null; t = t.BaseType) {
			FieldInfo info = t.GetField (field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (info != null) {
				return info;
			}
		}
		throw new ArgumentException (target.GetType ().Name + " has no field " + field);
	}

	/// <summary>
	/// Sets a field as the scene file would.
	/// </summary>
	public static T Set<T> (T target, string field, object value) {
		// The target is returned so a new component can be created and filled in one call. The
		// value must fit the field's type or SetValue throws.
		FieldOf (target, field).SetValue (target, value);
		return target;
	}

	public static Transform Child (Transform parent, string name) {
		for (int i = 0; i < parent.childCount; i++) {
			// The search is depth-first: each child's name is checked, then its whole subtree,
			// before the next sibling. The first match found this way is returned, and null if
			// there is none.
			Transform found = parent.GetChild (i).name == name ? parent.GetChild (i) : Child (parent.GetChild (i), name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	static GameObject Go (string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			// worldPositionStays false keeps the local values, so the localPosition set next is
			// relative to the parent, or to the world when there is none.
			go.transform.SetParent (parent, false);
		}
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static GameObject Sprite (string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject go = Go (name, parent, x, y);
		go.AddComponent<SpriteRenderer> ();
		return go;
	}

	static GameObject Ui (string name, Transform parent, float x = 0, float y = 0) {
		// The object is created with a RectTransform, as the UI components added to it need.
		GameObject go = new GameObject (name, typeof (RectTransform));
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static Text Label (string name, Transform parent, string text = "", float x = 0, float y = 0) {
		Text label = Ui (name, parent, x, y).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button Btn (string name, Transform parent, string label, float x = 0, float y = 0) {
		Button button = Ui (name, parent, x, y).AddComponent<Button> ();
		// A null label creates no text child; the confirm and tutorial buttons then get a label
		// that the scripts are given directly.
		if (label != null) {
			Label (name + "Text", button.transform, label);
		}
		return button;
	}

	static RectTransform Rect (GameObject go) {
		return go.GetComponent<RectTransform> ();
	}

	/// <summary>
	/// One blank clip a sound id, as the SoundManager's list in both scenes.
	/// </summary>
	static void Sound (Transform canvas) {
		// The manager has no parent, unlike the sound toggle that is built under it.
		GameObject go = Go ("SoundManager");
		go.AddComponent<AudioSource> ();
		SoundManager manager = go.AddComponent<SoundManager> ();
		// One entry is made for each enum value, in Enum.GetValues order, and its one clip is
		// named after the value.
		Array ids = Enum.GetValues (typeof (SoundsEnum));
		manager.Sounds = new SoundsStruct[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			AudioClip clip = new AudioClip ();
			clip.name = ids.GetValue (i).ToString ();
			manager.Sounds[i] = new SoundsStruct { clips = new[] { clip }, Volume = 0.8f, type = (SoundsEnum) ids.GetValue (i) };
		}
		// Only the menu passes a canvas; the battle passes null and builds no toggle.
		if (canvas != null) {
			// The toggle sits under the manager, so it goes with the instance that survives loads.
			Btn ("SoundButton", Ui ("SoundCanvas", go.transform).transform, "SOUND", 1000, 1850).onClick.AddListener (manager.ChangeAudioState);
		}
	}

	// ---------------------------------------------------------------- scene 0: the menu

	static readonly string[][] shipSpecs = {
		new[] { "Carrack", "2", "8", "10", "0.2", "80", "3" },
		new[] { "Galleon", "3", "9", "10", "0.15", "120", "2.5" },
		new[] { "Man-of-war", "4", "10", "10", "0.12", "160", "2" },
		new[] { "Flagship", "4", "10", "10", "0.12", "160", "2" }
	};

	static void BuildMenu () {
		GameObject container = Go ("CameraContainer");
		// The camera sits inside the container at z -10, so whatever moves the container moves the
		// view.
		GameObject cam = Go ("Main Camera", container.transform);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3 (0, 0, -10);
		cam.AddComponent<Camera> ().orthographicSize = 5;

		GameObject canvasGo = Ui ("Canvas", null);
		canvasGo.AddComponent<Canvas> ();
		Transform canvas = canvasGo.transform;
		Sound (canvas);

		UIElements ui = new UIElements ();
		ui.leftButton = Btn ("LeftButton", canvas, "<", 100, 960);
		ui.rightButton = Btn ("RightButton", canvas, ">", 980, 960);
		ui.confirmButton = Btn ("ConfirmButton", canvas, null, 540, 300);
		ui.confirmButtonText = Label ("ConfirmButtonText", ui.confirmButton.transform);
		ui.inputField = Ui ("NameField", canvas, 540, 1700).AddComponent<InputField> ();
		ui.scoreText = Label ("ScoreText", canvas, "", 200, 1850);
		ui.coinText = Label ("CoinText", canvas, "", 800, 1850);
		ui.shipTitle = Label ("ShipTitle", canvas, "", 540, 1500);
		ui.specTexts = new Text[6];
		// Six spec lines go down from y 700 in steps of 50: 700, 650, 600, 550, 500 and 450.
		for (int i = 0; i < 6; i++) {
			ui.specTexts[i] = Label ("Spec" + i, canvas, "", 540, 700 - i * 50);
		}
		ui.priceContainer = Ui ("PriceContainer", canvas, 540, 420);
		ui.priceText = Label ("PriceText", ui.priceContainer.transform);
		GameObject fingerParent = Ui ("FingerParent", canvas);
		ui.fingerImage = Ui ("Finger", fingerParent.transform).AddComponent<Image> ();
		// The finger starts hidden, as do the loading banner and the tutorial below. Find and Show
		// skip them until they are made active.
		fingerParent.SetActive (false);

		GameObject loading = Ui ("LoadingBanner", canvas);
		FakeLoading fakeLoading = loading.AddComponent<FakeLoading> ();
		fakeLoading.banner = Ui ("Banner", loading.transform, 540, 960);
		fakeLoading.statusText = Label ("StatusText", fakeLoading.banner.transform);
		fakeLoading.closeButton = Btn ("CloseButton", fakeLoading.banner.transform, "X", 400, 300);
		fakeLoading.loader = Ui ("Loader", fakeLoading.banner.transform, 0, -200);
		CircleLoader loader = fakeLoading.loader.AddComponent<CircleLoader> ();
		loader.shadow = Ui ("LoaderShadow", fakeLoading.loader.transform).AddComponent<Image> ();
		loader.wheel = Ui ("LoaderWheel", fakeLoading.loader.transform).AddComponent<Image> ();
		loading.SetActive (false);

		GameObject tutorialGo = Ui ("Tutorial", canvas);
		Tutorial tutorial = tutorialGo.AddComponent<Tutorial> ();
		tutorial.panels = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			tutorial.panels[i] = Ui ("TutorialPanel" + i, tutorialGo.transform);
			tutorial.panels[i].AddComponent<Image> ();
		}
		tutorial.button = Btn ("TutorialButton", tutorialGo.transform, null, 540, 200);
		tutorial.buttonText = Label ("TutorialButtonText", tutorial.button.transform);
		tutorialGo.SetActive (false);

		GameObject popupGo = Ui ("Popup", canvas, 540, 960);
		PopupPanel popup = popupGo.AddComponent<PopupPanel> ();
		popup.message = Label ("PopupMessage", popupGo.transform);
		popup.closeButton = Btn ("PopupClose", popupGo.transform, "OK", 0, -150);

		Main main = Go ("Main").AddComponent<Main> ();
		main.cameraContainer = container;
		main.uiElements = ui;
		main.fakeLoading = fakeLoading;
		main.tutorial = tutorial;
		main.popupPanel = popup;
		// Prefabs and ShipData are filled from the same rows, so index i means the same ship in
		// both. Each row is title, cannons, range, damage, rotation speed, HP and max speed,
		// stored as the strings ShipData holds.
		main.shipPrefabs = new GameObject[shipSpecs.Length];
		main.shipDataContainer = new ShipDataContainer { ships = new ShipData[shipSpecs.Length] };
		for (int i = 0; i < shipSpecs.Length; i++) {
			main.shipPrefabs[i] = Engine.Prefab (Sprite ("MenuShip" + i));
			string[] s = shipSpecs[i];
			main.shipDataContainer.ships[i] = new ShipData {
				shipTitle = s[0], canonCount = s[1], range = s[2], damage = s[3], rotationSpeed = s[4], HP = s[5], maxSpeed = s[6]
			};
		}
	}

	// ---------------------------------------------------------------- scene 1: the battle

	static readonly string[] aiNames = {
		"Corsair", "Buccaneer", "Privateer", "Marauder", "Rover", "Raider",
		"Sea Wolf", "Storm", "Kraken", "Barracuda", "Tempest", "Mariner"
	};

	static void BuildBattle () {
		GameObject canvasGo = Ui ("Canvas", null);
		Canvas canvas = canvasGo.AddComponent<Canvas> ();
		// The scaler's Scaler field gets this canvas.
		Set (canvasGo.AddComponent<CanvasScaler> (), "Scaler", canvas);
		Transform ui = canvasGo.transform;
		Sound (null);

		// Camera rig: the controller moves the rig, the shake moves the camera inside it.
		GameObject rig = Go ("CameraRig");
		rig.transform.position = new Vector3 (0, 0, -10);
		GameObject camGo = Go ("Main Camera", rig.transform);
		camGo.tag = "MainCamera";
		Camera camera = camGo.AddComponent<Camera> ();
		camera.orthographicSize = 8;
		Set (camGo.AddComponent<CameraShake> (), "MaxShakeValue", 0.6f);
		CameraController cameraController = rig.AddComponent<CameraController> ();
		Set (cameraController, "watchCamera", camera);
		Set (cameraController, "TimeToChangeCameraPos", 2f);
		CameraConstrains constrains = rig.AddComponent<CameraConstrains> ();
		Set (constrains, "CameraMovementBordersUpperLeft", new Vector2 (-45, 45));
		Set (constrains, "CameraMovementBordersLowerRight", new Vector2 (45, -45));
		Set (constrains, "CameraTransform", rig.transform);
		Set (constrains, "SceneCamera", camera);
		GameObject cameraTrigger = Go ("CameraTrigger", camGo.transform);
		cameraTrigger.layer = 2;
		CircleCollider2D triggerCircle = cameraTrigger.AddComponent<CircleCollider2D> ();
		triggerCircle.isTrigger = true;
		// The trigger is a circle of radius 12 around the camera and compares against the "Ship"
		// tag.
		triggerCircle.radius = 12;
		Set (cameraTrigger.AddComponent<CameraTriggerController> (), "TagToCompare", "Ship");

		// Pools, by the codes the scripts ask for.
		GameObject ally = Marker ("AllyUIBar"), enemy = Marker ("EnemyUIBar");
		Transform pools = Go ("ObjectFactory").transform;
		// Each pool is found by its code string, so codes here must match what the scripts request
		// character for character: spaces as in "Coin Explosion" count, and UIMap's "EnemyUIBar"
		// and each generator's code name pools in this list.
		List<PoolType> poolTypes = new List<PoolType> {
			Pool (pools, "CannonPool", CannonBall (), 60),
			Pool (pools, "SmokePool", Effect ("Smoke", 1f), 60),
			Pool (pools, "AttackFirePool", Effect ("AttackFire", 0.3f), 30),
			Pool (pools, "DamagePool", Effect ("Damage", 0.6f), 20),
			Pool (pools, "RipplePool", Effect ("Ripple", 1f, typeof (RandomRotation)), 30),
			Pool (pools, "SandRipple", Effect ("SandRipple", 1f, typeof (RandomRotation)), 10),
			Pool (pools, "ShipExplosion", Effect ("ShipExplosion", 1.5f), 5),
			Pool (pools, "Coin Explosion", Effect ("CoinExplosion", 1f, typeof (Rotate)), 5),
			Pool (pools, "CoinGain", CoinAnim ("CoinGain"), 10),
			Pool (pools, "CoinAnim", CoinAnim ("CoinAnim"), 10),
			Pool (pools, "Audio", Effect ("AudioSource", 1f, typeof (AudioSource)), 120),
			Pool (pools, "AllyUIBar", ally, 3),
			Pool (pools, "EnemyUIBar", enemy, 25),
			Pool (pools, "Coin", Pickup ("Coin", "Coin", typeof (CoinTriggerCallback)), 25),
			Pool (pools, "LifeBooster", Pickup ("LifeBooster", "Booster", typeof (InstantLifeBooster)), 3),
			Pool (pools, "InvincibilityBooster", Pickup ("InvincibilityBooster", "Booster", typeof (InvincibilityBooster)), 3),
			Pool (pools, "RangeBooster", Pickup ("RangeBooster", "Booster", typeof (IncreaseRangeBooster)), 3),
			Pool (pools, "MobilityBooster", Pickup ("MobilityBooster", "Booster", typeof (MobilityBooster)), 3)
		};
		Set (pools.gameObject.AddComponent<ObjectFactory> (), "Pools", poolTypes.ToArray ());

		// The second argument is a pool code from the list above. The pair is the OffsetsMargins
		// value: 1 to 3 for coins and 5 to 20 for each booster.
		Generator ("CoinGenerator", "Coin", new Vector2 (1, 3));
		Generator ("LifeBoosterGenerator", "LifeBooster", new Vector2 (5, 20));
		Generator ("InvincibilityBoosterGenerator", "InvincibilityBooster", new Vector2 (5, 20));
		Generator ("RangeBoosterGenerator", "RangeBooster", new Vector2 (5, 20));
		Generator ("MobilityBoosterGenerator", "MobilityBooster", new Vector2 (5, 20));

		ShipFactory factory = Go ("ShipFactory").AddComponent<ShipFactory> ();
		Set (factory, "PlayerTag", "Player");
		Set (factory, "AITag", "Ship");
		// Each ShipType call adds another eight-ship pool under ObjectFactory. These pools are not
		// in the Pools array set just above; the factory reaches them through
		// ShipParameters.ShipTypePool. The arguments are type, cannons, zoom, range, turn, speed,
		// HP and sink score, so a Carrack has 2 cannons, zoom 8, range 8, turn 0.2, speed 3, 80 HP
		// and sinks for 20.
		Set (factory, "Ships", new[] {
			ShipType (pools, ShipFactory.ShipType.Carrack, 2, 8, 8, 0.2f, 3, 80, 20),
			ShipType (pools, ShipFactory.ShipType.Galleon, 3, 9, 9, 0.15f, 2.5f, 120, 10),
			ShipType (pools, ShipFactory.ShipType.ManWar, 4, 10, 10, 0.12f, 2, 160, 30)
		});

		// The screen.
		HealthBarController healthBars = Ui ("HealthBars", ui).AddComponent<HealthBarController> ();
		Set (healthBars, "AllyHealth", ally);
		Set (healthBars, "EnemyHealht", enemy);
		RoomMessage room = Go ("RoomMessage").AddComponent<RoomMessage> ();
		room.UIText = Label ("RoomMessageText", ui, "", 540, 1700);
		Go ("Session").AddComponent<SessionScoreCoin> ();
		ScoreCoins scoreCoins = Go ("ScoreCoins").AddComponent<ScoreCoins> ();
		// These labels share names with the menu's, but each scene builds its own.
		Set (scoreCoins, "score", Label ("ScoreText", ui, "", 200, 1850));
		Set (scoreCoins, "coins", Label ("CoinText", ui, "", 800, 1850));
		UIBoosterText boosterText = Go ("UIBoosterText").AddComponent<UIBoosterText> ();
		Set (boosterText, "UIBoostText", Label ("BoosterText", ui, "", 540, 1500));
		Set (boosterText, "MaxTime", 3f);
		Go ("FPS").AddComponent<FPSDisplay> ();

		ConnectivityChecker connectivity = Go ("Connectivity").AddComponent<ConnectivityChecker> ();
		connectivity.noConnectionPopup = Ui ("NoConnectionPopup", ui, 540, 960);
		Label ("NoConnectionText", connectivity.noConnectionPopup.transform, "NO CONNECTION");
		connectivity.homeButton = Btn ("HomeButton", connectivity.noConnectionPopup.transform, "MENU", 0, -150);

		GameObject endGame = Ui ("EndGame", ui, 540, 960);
		EndGame end = endGame.AddComponent<EndGame> ();
		Set (end, "scoreText", Label ("EndScoreText", endGame.transform, "", 0, 100));
		Set (end, "coinsText", Label ("EndCoinsText", endGame.transform));
		// Play again goes to ReloadScene.Reload and menu goes to the connectivity checker's
		// GoMenu. The panel is built inactive and handed to CreateShips.
		Btn ("PlayAgainButton", endGame.transform, "PLAY AGAIN", -200, -200).onClick.AddListener (endGame.AddComponent<ReloadScene> ().Reload);
		Btn ("MenuButton", endGame.transform, "MENU", 200, -200).onClick.AddListener (connectivity.GoMenu);
		endGame.SetActive (false);

		CreateShips createShips = Go ("CreateShips").AddComponent<CreateShips> ();
		AIStruct[] ai = new AIStruct[aiNames.Length];
		// The controller type cycles through 1, 2 and 3 with i % 3, so value 0 is never used. The
		// ship type steps every three entries: i 0 to 2 give 0, 3 to 5 give 1, 6 to 8 give 2 and 9
		// to 11 give 0 again. For example, i = 4 gives controller 2 with ship type 1.
		for (int i = 0; i < ai.Length; i++) {
			ai[i].AIName = aiNames[i];
			ai[i].AIControllerType = (ShipFactory.ShipControllerType) (1 + i % 3);
			ai[i].ShipType = (ShipFactory.ShipType) (i / 3 % 3);
		}
		Set (createShips, "AI", ai);
		Set (createShips, "MapSize", 30f);
		Set (createShips, "NumberOfPlayersInMap", 10);
		Set (createShips, "EndGame", endGame);

		// Scenery.
		Set (Go ("Wind").AddComponent<WindForce> (), "windDirection", new Vector2 (0.3f, 0.1f));
		for (int i = 0; i < 3; i++) {
			// The clouds land at (-15, -10), (0, 0) and (15, 10).
			Sprite ("Cloud" + i, null, i * 15 - 15, i * 10 - 10).AddComponent<WindPositionEffected> ();
		}
		GameObject water = Sprite ("Water");
		// z 1 puts the water behind the objects left at z 0.
		water.transform.position = new Vector3 (0, 0, 1);
		Material waterMaterial = new Material ();
		waterMaterial.SetVector ("WaveSpeed", new Vector4 (19, 9, -16, -7));
		waterMaterial.SetFloat ("_WaveScale", 0.02f);
		water.GetComponent<SpriteRenderer> ().sharedMaterial = waterMaterial;
		water.AddComponent<WaterBasic> ();
		GameObject island = Go ("Island", null, 18, 14);
		island.layer = LandLayer;
		// The collider is a 6 by 6 square centered on the island at (18, 14).
		island.AddComponent<PolygonCollider2D> ().points = new[] { new Vector2 (-3, 3), new Vector2 (3, 3), new Vector2 (3, -3), new Vector2 (-3, -3) };
		Mesh mesh = new Mesh ();
		Vector3[] vertices = new Vector3[16];
		for (int i = 0; i < vertices.Length; i++) {
			// The vertices form a 4 by 4 grid with x and y each in -3, -1, 1 and 3, matching the
			// collider's corners. For example, i = 5 gives (-1, -1).
			vertices[i] = new Vector3 (i % 4 * 2 - 3, i / 4 * 2 - 3, 0);
		}
		mesh.vertices = vertices;
		MeshFilter filter = island.AddComponent<MeshFilter> ();
		filter.mesh = mesh;
		TerrainBehaviour terrain = island.AddComponent<TerrainBehaviour> ();
		Set (terrain, "TerrainMesh", filter);
		Set (terrain, "Amplitude", 0.3f);
		Set (terrain, "OffsetEachIteration", 0.5f);
		Set (terrain, "TimeToChangeTerrain", 2f);
	}

	static PoolType Pool (Transform parent, string code, GameObject prefab, int count) {
		// The pool object is named after its code and parented under the factory's transform.
		ObjectPool pool = Go (code, parent).AddComponent<ObjectPool> ();
		Set (pool, "prefab", Engine.Prefab (prefab));
		Set (pool, "count", count);
		return new PoolType { CallCode = code, Pool = pool };
	}

	static GameObject Effect (string name, float seconds, Type extra = null) {
		GameObject go = Sprite (name);
		Set (go.AddComponent<DisableTime> (), "TimeToDisable", seconds);
		// Rotate is handled apart because it also needs its RotSpeed set; any other extra type is
		// added with defaults.
		if (extra == typeof (Rotate)) {
			Set (go.AddComponent<Rotate> (), "RotSpeed", 180f);
		} else if (extra != null) {
			go.AddComponent (extra);
		}
		return go;
	}

	static GameObject CoinAnim (string name) {
		GameObject go = Sprite (name);
		CoinAnimation anim = go.AddComponent<CoinAnimation> ();
		Set (anim, "MovementOffset", new Vector3 (0, 1.5f, 0));
		Set (anim, "AnimationLength", 0.8f);
		Set (anim, "LerpPos", 4f);
		return go;
	}

	static GameObject CannonBall () {
		GameObject ball = Go ("CannonBall");
		GameObject image = Sprite ("BallImage", ball.transform);
		GameObject shadow = Sprite ("BallShadow", ball.transform);
		// The shadow follows the ball at an offset of (0.4, -0.4).
		TransformPositioner positioner = shadow.AddComponent<TransformPositioner> ();
		Set (positioner, "ObjectToFollow", ball.transform);
		Set (positioner, "PosOffset", new Vector3 (0.4f, -0.4f, 0));
		CannonBallBehaviour behaviour = ball.AddComponent<CannonBallBehaviour> ();
		Set (behaviour, "CannonBallSpeed", 12f);
		Set (behaviour, "CannonDamage", 10f);
		Set (behaviour, "cannonImage", image.transform);
		Set (behaviour, "CannonShadow", positioner);
		// The casts turn the shifted bits into LayerMask values, so the ball damages ship-layer
		// colliders and treats land-layer colliders separately.
		Set (behaviour, "DamagableMask", (LayerMask) (1 << ShipLayer));
		Set (behaviour, "LandMask", (LayerMask) (1 << LandLayer));
		Set (behaviour, "PlayerTag", "Player");
		return ball;
	}

	/// <summary>
	/// A health bar marker: the bar and the trailing damage bar, the name, and the arrow shown when
	/// the ship is off screen.
	/// </summary>
	static GameObject Marker (string name) {
		GameObject marker = Ui (name, null);
		GameObject life = Ui ("LifeUI", marker.transform);
		GameObject arrow = Ui ("Arrow", marker.transform);
		arrow.AddComponent<Image> ();
		HealthMeter meter = marker.AddComponent<HealthMeter> ();
		Set (meter, "HealthBar", Rect (Ui ("HealthBar", life.transform)));
		Set (meter, "DamageBar", Rect (Ui ("DamageBar", life.transform)));
		Set (meter, "TimeToDamage", 0.6f);
		Set (meter, "LifeUI", life);
		Set (meter, "Gizmos", arrow);
		Set (meter, "gizmosRect", Rect (arrow));
		// Commands.ShipName and HealthFill find the "PlayerName" and "HealthBar" children by these
		// names through Scenes.Child.
		Set (marker.AddComponent<UserName> (), "PlayerNameText", Label ("PlayerName", marker.transform, "", 0, 40));
		return marker;
	}

	static GameObject Pickup (string name, string tag, Type callback) {
		GameObject pickup = Sprite (name);
		pickup.tag = tag;
		CircleCollider2D circle = pickup.AddComponent<CircleCollider2D> ();
		circle.isTrigger = true;
		circle.radius = 0.6f;
		// The callback type must derive from TriggerCallback, or this cast throws.
		TriggerCallback triggerCallback = (TriggerCallback) pickup.AddComponent (callback);
		Set (triggerCallback, "PlayerTag", "Player");
		CollectableInScene collectable = pickup.AddComponent<CollectableInScene> ();
		// Both tags are listed, so player and AI ships can both collect.
		Set (collectable, "TagToCompare", new List<string> { "Player", "Ship" });
		Set (collectable, "IntroAnimationTime", 0.5f);
		Set (collectable, "OutroAnimationTime", 0.4f);
		Set (collectable, "TriggerCallBack", triggerCallback);
		Set (collectable, "CollectableAnimator", pickup.AddComponent<Animator> ());
		return pickup;
	}

	static void Generator (string name, string code, Vector2 delays) {
		CollectableGenerator generator = Go (name).AddComponent<CollectableGenerator> ();
		Set (generator, "CallCode", code);
		Set (generator, "OffsetsMargins", delays);
		Set (generator, "CenterDensity", 1.5f);
		Set (generator, "RadiusOfCircle", 30f);
	}

	static ShipParameters ShipType (Transform pools, ShipFactory.ShipType type, int cannons, float zoom, float range, float turn, float speed, int hp, float sinkScore) {
		// The pool takes the enum value's name and holds 8 ships of that type.
		ObjectPool pool = Pool (pools, type.ToString (), Ship (type.ToString (), cannons), 8).Pool;
		return new ShipParameters {
			ShitpType = type, CameraZoom = zoom, Range = range, RotationSpee = turn, MaxSpeed = speed, HP = hp, SinkScore = sinkScore, ShipTypePool = pool
		};
	}

	/// <summary>
	/// A ship: hull on the damageable layer, a bow cannon and broadside cannons, and every part the
	/// ShipBuilder hands out.
	/// </summary>
	static GameObject Ship (string name, int cannons) {
		GameObject ship = Go (name);
		ship.layer = ShipLayer;
		ship.AddComponent<PolygonCollider2D> ().points = new[] { new Vector2 (0, 1.3f), new Vector2 (0.5f, 0.2f), new Vector2 (0.4f, -1.2f), new Vector2 (-0.4f, -1.2f), new Vector2 (-0.5f, 0.2f) };
		GameObject hull = Sprite ("Hull", ship.transform);
		GameObject smoke = Sprite ("Smoke", ship.transform);
		GameObject shadow = Sprite ("Shadow", ship.transform);
		ShadowPositioner shadowPositioner = shadow.AddComponent<ShadowPositioner> ();
		Set (shadowPositioner, "ObjectToFollow", hull.transform);
		Set (shadowPositioner, "PosOffset", new Vector3 (0.2f, -0.2f, 0));
		Set (shadowPositioner, "spriteRenderer", shadow.GetComponent<SpriteRenderer> ());

		CannonShooter[] shooters = new CannonShooter[cannons];
		for (int i = 0; i < cannons; i++) {
			// Cannon 0 gets side 0 and points forward at the bow (0, 1.2). Odd cannons are on side
			// 1 and turned -90 degrees, even ones on side -1 and turned 90 degrees. For example, i
			// = 1 sits at (0.45, 0.1) and i = 2 at (-0.45, -0.1).
			float side = i == 0 ? 0 : (i % 2 == 0 ? -1 : 1);
			GameObject slot = Go ("Cannon" + i, ship.transform, side * 0.45f, i == 0 ? 1.2f : 0.3f - i * 0.2f);
			slot.transform.localEulerAngles = new Vector3 (0, 0, -90 * side);
			shooters[i] = slot.AddComponent<CannonShooter> ();
			Set (shooters[i], "DistanceShot", 8f);
			Set (shooters[i], "ReloadTime", 1.5f);
			Set (shooters[i], "InaccuracyValue", 0.6f);
		}
		CannonController cannon = ship.AddComponent<CannonController> ();
		Set (cannon, "CannonShotFireRateOffset", 0.25f);
		Set (cannon, "OverrideCannonFireRateValue", 1.5f);
		Set (cannon, "OverrideCannonInaccuracyValue", 0.6f);
		Set (cannon, "CannonShooters", shooters);

		ShipMovementController movement = ship.AddComponent<ShipMovementController> ();
		movement.Acceleration = 0.05f;
		movement.RotationFriction = 0.02f;
		// The root transform is moved, while rotation is applied to the hull.
		Set (movement, "ShipTranslate", ship.transform);
		Set (movement, "RotationShip", hull.transform);

		UIMap map = ship.AddComponent<UIMap> ();
		Set (map, "UpToGame", 1.6f);
		Set (map, "Borders", new Vector2 (60, 60));
		// Each ship's bar is drawn from the EnemyUIBar pool, the same code registered in
		// BuildBattle.
		Set (map, "CodeCall", "EnemyUIBar");
		Health health = ship.AddComponent<Health> ();
		Set (health, "HP", 100f);
		Set (health, "UiElement", map);
		health.SmokeDamage = smoke;
		ShipAnimationController animation = ship.AddComponent<ShipAnimationController> ();
		Set (animation, "AnimationController", hull.AddComponent<Animator> ());
		Set (animation, "ParentShipToFade", ship.transform);
		Set (animation, "EnabledEvent", new UnityEvent ());
		Set (animation, "DieEvent", new UnityEvent ());
		ship.AddComponent<BoosterChecker> ();
		ship.AddComponent<ShipCounter> ();

		// Show in Program finds ships through this component and reads their bar through its
		// UIMap.
		ShipBuilder builder = ship.AddComponent<ShipBuilder> ();
		builder.Cannon = cannon;
		builder.Movement = movement;
		builder.HP = health;
		builder.Anim = animation;
		builder.UIMap = map;
		return ship;
	}
}
