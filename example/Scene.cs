/*
 * Builds a playable game scene in code for a host that steps it frame by frame. Prefabs sit under
 * an inactive holder, the rewards controller under its own root, and everything else under an
 * inactive Scene root: UI, managers, spawn points, the player with one child object per ability,
 * and the door, water and home along +z. Both roots are switched on only at the end, so each Awake
 * and Start sees fully wired references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LANRIDOR;

// One game scene built from the project's classes the way a Unity scene holds them: everything is
// built under an inactive root and switched on at the end, so Awake runs as on a scene load.
public class GameScene
{
	public GameObject root, prefabsRoot, water, home, swimControls;
	public GameManager gameManager;
	public GameStateChecker stateChecker;
	public UIController ui;
	public ControlsPanel controls;
	public CloudHelper cloud;
	public GameRewardsController rewards;
	public GamePrefabs prefabs;
	public BotManager bots;
	public Player player;
	public MoveAbility move;
	public SwimAbility swim;
	public Health health;
	public Satiety satiety;
	public WaterStat waterStat;
	public Sleepinness sleepiness;
	public Endurance endurance;
	public RegenerationAbility regeneration;
	public SprintAbility sprint;
	public RotateCamAbility rotateCam;
	public SleepAbility sleep;
	public EatAbility eat;
	public AttackAbility attack;
	public SuperAttackAbility superAttack;
	public GrabAbility grab;
	public PredatorAbility predator;
	public MakeChildAbility makeChild;
	public ParentAbility parent;
	public GetAllysAbility getAllys;
	public PlayerTriggerCollider playerTrigger;
	public Collider playerTriggerCollider;
	public CameraRig cameraRig;
	public Door door;
	public Button diveButton, sprintButton;
	public Text scoresText, crystalsText, xpText;
	public List<Food> foodPrefabs = new List<Food>();
	public Bot enemyPrefab, neutralPrefab, mousePrefab, bossPrefab, allyPrefab, childPrefab;

	// The first spawned food item (null when none is left).
	public GameObject food => prefabs.items[0].container.childCount > 0 ? prefabs.items[0].container.GetChild(0).gameObject : null;

	// Delivers the trigger message to both sides, as Unity's physics does.
	public void Trigger(GameObject other, bool enter)
	{
		string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
		// The player's PlayerTriggerCollider gets the other object's collider and passes its
		// gameObject to the item checkers; the other object gets the player's trigger collider in
		// return.
		playerTrigger.gameObject.SendMessage(message, other.GetComponent<Collider>());
		other.SendMessage(message, playerTriggerCollider);
	}

	/// <summary>
	/// Arguments run x, z, y so that ground-level placements need only two numbers; the position is
	/// set after parenting, so it is a world position, not a local one.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float z = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float z = 0, float y = 0) where T : Component => Obj(name, parent, x, z, y).AddComponent<T>();

	static Collider Col(GameObject go, bool trigger)
	{
		var c = go.AddComponent<Collider>();
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Gives an animal the Rigidbody, Animator and solid collider that Animal.Awake looks up; side
	/// decides enemies, since AttackAbility treats any different side as hostile.
	/// </summary>
	static T Beast<T>(string name, Transform parent, int side, string tag) where T : Animal
	{
		var a = Add<T>(name, parent);
		a.side = side;
		a.tag = tag;
		a.gameObject.AddComponent<Rigidbody>();
		a.gameObject.AddComponent<Animator>();
		Col(a.gameObject, false);
		return a;
	}

	public static GameScene Build()
	{
		// balanceSheetId is set before any root goes active, so it is already in place when
		// GameManager.Start asks CloudHelper to load data.
		UnityHost.Reset();
		SceneManager.LoadScene("game");
		GameManager.balanceSheetId = "example";
		var s = new GameScene();

		// Prefabs: kept under an inactive holder, like assets.
		var pf = (s.prefabsRoot = Obj("Prefabs", null)).transform;
		pf.gameObject.SetActive(false);
		foreach (var n in new[] { "Apple", "Meat", "Mushroom" })
		{
			var f = Add<Food>(n, pf);
			f.size = 2;
			Col(f.gameObject, false);
			s.foodPrefabs.Add(f);
		}
		// Bots carry Health and Satiety as child abilities, which Animal.Awake collects;
		// GrabAbility and AttackAbility read Health from any animal they touch.
		Bot BotPrefab(string n, int side, string tag = "Untagged")
		{
			var b = Beast<Bot>(n, pf, side, tag);
			Add<Health>("Health", b.transform);
			Add<Satiety>("Satiety", b.transform).refreshTime = 1;
			return b;
		}
		// Bots here are side 1 and the player side 0, so Wolf, Deer, Mouse and Bear count as
		// enemies for AttackAbility, while Ally and Cub share the player's side.
		s.enemyPrefab = BotPrefab("Wolf", 1);
		Add<AgressiveAbility>("Agressive", s.enemyPrefab.transform);
		s.neutralPrefab = BotPrefab("Deer", 1, "neutral");
		s.mousePrefab = BotPrefab("Mouse", 1, "mouse");
		s.bossPrefab = BotPrefab("Bear", 1);
		Add<AgressiveAbility>("Agressive", s.bossPrefab.transform);
		Add<BossAbility>("Boss", s.bossPrefab.transform);
		s.allyPrefab = BotPrefab("Ally", 0);
		Add<AllyAbility>("Ally", s.allyPrefab.transform);
		s.childPrefab = BotPrefab("Cub", 0);
		// With refreshTime 1, each Act adds 1 s of growth, so a stage of the default 60 s takes 60
		// calls.
		Add<ChildAbility>("Child", s.childPrefab.transform).refreshTime = 1;
		Add<AllyAbility>("Ally", s.childPrefab.transform);

		// Kept across scene loads, so it is a root of its own.
		var rw = Obj("GameRewards", null);
		rw.SetActive(false);
		s.rewards = rw.AddComponent<GameRewardsController>();
		s.rewards.rewards = new List<GameRewardsController.Reward> { new("kill", 10), new("eat", 5) };

		var r = (s.root = Obj("Scene", null)).transform;
		s.root.SetActive(false);
		var ui = Obj("UI", r).transform;
		Image Img(string n, Transform p = null) => Add<Image>(n, p ?? ui);
		// Each button gets an Image and a FlurryKostyl whose first event is named after the
		// button: "Sleep" gives "sleep_button".
		Button Btn(string n)
		{
			var b = Add<Button>(n, ui);
			b.gameObject.AddComponent<Image>();
			b.gameObject.AddComponent<FlurryKostyl>().callEvents[0].evtName = n.ToLower() + "_button";
			return b;
		}
		Text Counter(CounterType t)
		{
			var x = Add<Text>(t.ToString(), ui);
			x.gameObject.AddComponent<CounterUpdater>().counterType = t;
			return x;
		}

		s.gameManager = Add<GameManager>("GameManager", r);
		s.gameManager.infoText = Add<Text>("InfoText", ui);
		s.stateChecker = s.gameManager.gameObject.AddComponent<GameStateChecker>();
		s.stateChecker.gameStates = new List<GameManager.GameState> { GameManager.GameState.Game };
		s.ui = Add<UIController>("UIController", ui);
		s.ui.fader = Img("Fader");
		s.ui.damageFader = Img("DamageFader");
		s.ui.fader.color = s.ui.damageFader.color = Color.clear;
		s.ui.progressIcon = Img("ProgressIcon");
		s.ui.progressBar = Img("ProgressBar");
		s.controls = Add<ControlsPanel>("ControlsPanel", ui);
		s.scoresText = Counter(CounterType.Scores);
		s.crystalsText = Counter(CounterType.Crystals);
		s.xpText = Counter(CounterType.Xp);
		s.cloud = Add<CloudHelper>("CloudHelper", r);
		s.cloud.loadFoodParameters = true;
		s.cloud.foodPrefabs = s.foodPrefabs;

		// Items: 4 food items on 6 points along the player's road, so a freed point can be refilled.
		s.prefabs = Add<GamePrefabs>("GamePrefabs", r);
		var fp = Obj("FoodPoints", r).transform;
		for (int i = 0; i < 6; i++)
			Obj("Point", fp, i % 2 - 0.5f, 4 + 2 * i);
		// The tag "food" matches what EatAbility.CheckItem accepts; the host reads the spawned
		// items from this first entry's container.
		s.prefabs.items = new List<GamePrefabs.GameItem> { new GamePrefabs.GameItem { name = "Food", tag = "food", items = s.foodPrefabs.ConvertAll(f => f.gameObject).ToArray(), pointsContainer = fp, spawnAll = false, spawnCount = 4, keepCount = true } };
		s.prefabs.bots = new[] { s.enemyPrefab, s.neutralPrefab, s.mousePrefab, s.bossPrefab };
		s.prefabs.allys = new[] { s.allyPrefab.gameObject };
		s.prefabs.childBot = s.childPrefab.gameObject;
		// Empty prefabs that MakeChildAbility and ChildAbility instantiate and destroy after 5 s.
		s.prefabs.makeChildParticles = Obj("MakeChildParticles", pf);
		s.prefabs.childGrowUpParticles = Obj("GrowUpParticles", pf);

		// Bots: 40 way points in the 100..150 m ring, 6 more nearer and farther; 2 ally points.
		s.bots = Add<BotManager>("BotManager", r);
		var wp = Obj("WayPoints", r).transform;
		for (int i = 0; i < 46; i++)
		{
			// The first 40 points use d = 102 + 1.2i, from 102 to 148.8 m; the last 6 use d = 40(i
			// − 39), from 40 to 240 m; the angle grows by 0.7 rad per point.
			float d = i < 40 ? 102 + i * 1.2f : 40 * (i - 39), a = i * 0.7f;
			Obj("WayPoint", wp, d * Mathf.Sin(a), d * Mathf.Cos(a));
		}
		var ap = Obj("AllyPoints", r).transform;
		Obj("AllyPoint", ap, 3, -3);
		Obj("AllyPoint", ap, -3, -3);
		s.bots.wayPointsContainer = wp;
		s.bots.allysPointsContainer = ap;
		s.bots.maxActiveBots = 10;
		s.bots.allysCount = 2;

		// The player: one ability per child object, the walking MoveAbility first.
		s.player = Beast<Player>("Player", r, 0, "Player");
		s.player.gameObject.AddComponent<AudioSource>();
		var pt = s.player.transform;
		// Each ability is its own child named after its type; Animal.Awake gathers them in this
		// order, so GetAbility returns the first match added here.
		T Ab<T>(float refresh = 0) where T : Ability
		{
			var a = Add<T>(typeof(T).Name, pt);
			a.refreshTime = refresh;
			return a;
		}
		// 0.02 s equals the host's frame, and MoveAbility scales turning by refreshTime, so acting
		// every frame turns rotateSpeed degrees per second, scaled by moveDirection.x.
		s.move = Ab<MoveAbility>(0.02f);
		s.swim = Ab<SwimAbility>(0.02f);
		s.health = Ab<Health>();
		s.satiety = Ab<Satiety>(1);
		s.waterStat = Ab<WaterStat>(1);
		s.sleepiness = Ab<Sleepinness>(1);
		s.endurance = Ab<Endurance>(0.5f);
		s.regeneration = Ab<RegenerationAbility>(1);
		s.regeneration.perLevelRegenerationSpeed = new[] { 0.5f, 1f, 1.5f };
		s.sprint = Ab<SprintAbility>(0.5f);
		s.sprint.perLevelSpeedMultipliers = new[] { 1.5f, 1.75f, 2f };
		s.rotateCam = Ab<RotateCamAbility>();
		s.sleep = Ab<SleepAbility>();
		s.eat = Ab<EatAbility>();
		s.attack = Ab<AttackAbility>();
		s.superAttack = Ab<SuperAttackAbility>();
		s.grab = Ab<GrabAbility>();
		s.predator = Ab<PredatorAbility>();
		s.makeChild = Ab<MakeChildAbility>();
		s.parent = Ab<ParentAbility>();
		// A cub starts as Baby and grows up on reaching Teen: two stages of 60 s, about 120 s
		// after birth.
		s.parent.growUpAge = Age.Teen;
		s.getAllys = Ab<GetAllysAbility>();

		var tc = Obj("TriggerCollider", pt);
		tc.layer = LayerMask.NameToLayer("TriggerCollider");
		s.playerTriggerCollider = Col(tc, true);
		// One shared trigger: the trigger abilities add themselves to its itemCheckers in
		// AbilityStart, so each of them checks every object that enters.
		s.swim.trigger = s.sleep.triggerCollider = s.eat.triggerCollider = s.attack.triggerCollider = s.superAttack.triggerCollider =
			s.predator.triggerCollider = s.grab.triggerCollider = s.makeChild.triggerCollider = s.getAllys.triggerCollider = s.playerTrigger = tc.AddComponent<PlayerTriggerCollider>();

		s.sleep.button = Btn("Sleep");
		s.eat.button = Btn("Eat");
		s.attack.button = Btn("Attack");
		s.attack.enemyHealthBar = Img("EnemyHealth");
		s.attack.enemyHealthBar.gameObject.SetActive(false);
		s.superAttack.button = Btn("SuperAttack");
		s.superAttack.buttonCoolDown = Img("Cooldown", s.superAttack.button.transform).gameObject.AddComponent<btnCd>();
		s.grab.button = Btn("Grab");
		s.makeChild.button = Btn("MakeChild");
		s.sprint.button = s.sprintButton = Btn("Sprint");
		var sp = s.sprint;
		// A click disables the sprint when it is active and enables it otherwise.
		s.sprintButton.onClick.AddListener(() => { if (sp.active) sp.Disable(); else sp.Enable(); });
		s.diveButton = Btn("Dive");
		s.diveButton.onClick.AddListener(s.swim.Activate);
		s.swim.diveButton = s.diveButton.gameObject;
		s.swim.controls = s.swimControls = Obj("SwimControls", ui);
		s.diveButton.gameObject.SetActive(false);
		s.swimControls.SetActive(false);
		// Swimming swaps the walking for swim controls.
		s.swim.abilitiesToDeactivate = new List<Ability> { s.move };

		// Obj's third number is y, so both rig pivots sit 1.5 m up in world space, and the camera
		// sits 6 m behind and 3 m up, tilted 20° down.
		var rx = Obj("CamRigX", pt, 0, 0, 1.5f).transform;
		var ry = Obj("CamRigY", rx, 0, 0, 1.5f).transform;
		s.rotateCam.camRigX = rx;
		s.rotateCam.camRigY = ry;
		s.cameraRig = Add<CameraRig>("Camera", ry, 0, -6, 3);
		s.cameraRig.transform.rotation = Quaternion.Euler(20, 0, 0);

		// The world along the player's road (+z): door, food, water, home.
		var hinge = Obj("Door", r, -1, 2);
		// The hinge at (-1, 2) is turned 90° about y; the leaf is placed at world (0, 2) as a
		// trigger, within the host's 3 m reach from the first frame.
		hinge.transform.rotation = Quaternion.Euler(0, 90, 0);
		s.door = Add<Door>("DoorLeaf", hinge.transform, 0, 2);
		Col(s.door.gameObject, true);
		s.water = Obj("Water", r, 0, 17);
		s.water.layer = LayerMask.NameToLayer("Water");
		Col(s.water, true);
		// "Home" is the tag MakeChildAbility.CheckItem activates on.
		s.home = Obj("Home", r, 0, 26);
		s.home.tag = "Home";
		Col(s.home, false);

		// The rewards root goes first, then the scene; activation runs Awake on everything beneath
		// them.
		rw.SetActive(true);
		s.root.SetActive(true);
		return s;
	}
}
