/*
 * Exercises a built game scene frame by frame through UnityHost, covering balance-sheet values,
 * rewards, interval ads, analytics events, counters, eating, the super attack, corpses, children
 * and dead bots. Each test gets its scene from GameScene.Build, usually through Start; tests that
 * must change settings before the first frame build it themselves and step afterwards. Button
 * presses go straight to onClick.Invoke. Near, Click and Bite cover spawning a bot beside the
 * player, capturing the console text a click writes, and eating until the target food is gone.
 * Some tests call UnityHost.Reset and load the menu scene to check what the menu shows and what
 * outlives a scene load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Advances one 0.02 s frame before returning, so settings meant for that first frame cannot be
	/// changed through this helper.
	/// </summary>
	static GameScene Start()
	{
		var s = GameScene.Build();
		UnityHost.Step(0.02f);
		return s;
	}

	// A bot of the prefab beside the player, started.
	static Bot Near(GameScene s, Bot prefab)
	{
		var b = Object.Instantiate(prefab, s.player.transform.position + Vector3.forward, Quaternion.identity);
		// One frame lets the new bot run before the test triggers or damages it.
		UnityHost.Step(0.02f);
		return b;
	}

	/// <summary>
	/// Redirects Console.Out only for the click, where analytics lines such as "Flurry event:
	/// eat_button" are written. The finally restores the previous writer even if a listener throws.
	/// </summary>
	static string Click(Button b)
	{
		var o = new StringWriter();
		var c = System.Console.Out;
		System.Console.SetOut(o);
		try { b.onClick.Invoke(); } finally { System.Console.SetOut(c); }
		return o.ToString();
	}

	static void Bite(GameScene s)
	{
		// Presses eat until the eat ability has no food, stopping after 20 presses so a food that
		// never clears cannot loop forever.
		for (int i = 0; i < 20 && s.eat.food != null; i++)
			s.eat.button.onClick.Invoke();
	}

	static int Pref(string key) => PlayerPrefs.GetInt(key);

	/// <summary>
	/// Builds the List argument that ClosestValue takes.
	/// </summary>
	static List<string> L(params string[] names) => names.ToList();

	[Fact]
	public void CloudSheetsSetFoodRewardsAndMoneyOnlyWithASheetId()
	{
		var s = Start();
		var meat = s.foodPrefabs[1];
		Assert.Equal((30f, 40f, false), (meat.healthRestore, meat.satietyRestore, meat.isSpecial));
		Assert.True(s.foodPrefabs[2].isSpecial);
		Assert.Equal((150, 500), (s.gameManager.standartReward, s.gameManager.paidVersionStartMoney));
		Assert.Equal(new[] { "kill 20", "eat 5", "night 15" }, s.rewards.rewards.Select(r => r.name + " " + r.value));

		s = GameScene.Build();
		// Cleared after Build but before the first step, so the sheet values never apply. The
		// scene then keeps its own values: meat heals 15, reward and start money are 0, and there
		// are two rewards instead of three.
		GameManager.balanceSheetId = null;
		UnityHost.Step(0.02f);
		Assert.Equal((15f, 0, 0), (s.foodPrefabs[1].healthRestore, s.gameManager.standartReward, s.gameManager.paidVersionStartMoney));
		Assert.Equal(new[] { "kill 10", "eat 5" }, s.rewards.rewards.Select(r => r.name + " " + r.value));
	}

	[Fact]
	public void RewardsSurviveASceneLoad()
	{
		var s = Start();
		// The GameManager is destroyed by the load, but the rewards controller and its three
		// rewards are still the registered instance.
		SceneManager.LoadScene("menu");
		UnityHost.Step(0.02f);
		Assert.True(s.gameManager == null);
		Assert.Same(s.rewards, GameRewardsController.Instance);
		Assert.Equal(3, s.rewards.rewards.Count);
	}

	[Fact]
	public void IntervalAdsRunInListedStatesOnlyAndMenusUseShop()
	{
		var s = Start();
		var ads = GBNHZshow.Instance;
		Assert.True(ads.intervalRunning && ads.gameSceneFlag);
		// Losing stops the interval and clears the game-scene flag together.
		s.gameManager.Lose();
		Assert.False(ads.intervalRunning || ads.gameSceneFlag);

		// The ads object captured before the reset is asserted on again, so it has to outlive
		// UnityHost.Reset and the menu load. Listing Shop on a GameStateChecker turns the interval
		// back on there.
		UnityHost.Reset();
		SceneManager.LoadScene("menu");
		new GameObject("Checker").AddComponent<GameStateChecker>().gameStates = new List<GameManager.GameState> { GameManager.GameState.Shop };
		UnityHost.Step(0.02f);
		Assert.True(ads.intervalRunning && ads.gameSceneFlag);
	}

	[Fact]
	public void ClickSendsItsEventsAndConfigPicksTheClosestEvent()
	{
		var s = Start();
		var dive = s.diveButton.gameObject;
		// The extra event has an ObjActive condition on the dive button. It appears in the log
		// only once that object is active, while eat_button is sent on every click.
		s.eat.button.GetComponent<FlurryKostyl>().callEvents.Add(new FlurryKostyl.CallEvent { evtName = "dive_shown", condition = FlurryKostyl.CallCondition.ObjActive, obj1 = dive });
		var log = Click(s.eat.button);
		Assert.Contains("Flurry event: eat_button", log);
		Assert.DoesNotContain("dive_shown", log);
		dive.SetActive(true);
		Assert.Contains("Flurry event: dive_shown", Click(s.eat.button));

		var cfg = FlurryKostylCfg.Instance;
		// As asserted, the best match across all given names wins: "sleepy" beats "eat", and
		// "sprintbtn" finds sprint_button while "mysprint" gets eat_button.
		Assert.Equal("sleep_button", cfg.ClosestValue(L("eat", "sleep", "sleepy")));
		Assert.Equal("eat_button", cfg.ClosestValue(L("sleep", "bite")));
		Assert.Equal("sprint_button", cfg.ClosestValue(L("sprintbtn")));
		Assert.Equal("eat_button", cfg.ClosestValue(L("mysprint")));
		cfg = new FlurryKostylCfg();
		cfg.availableEvents = new() { new() { Event = "a", GameObjSearchName = "x" }, new() { Event = "b", GameObjSearchName = "*btn" } };
		// A leading star in GameObjSearchName matches a name ending in the rest, so "okbtn" picks
		// b, while "btnok" gives a.
		Assert.Equal(("b", "a"), (cfg.ClosestValue(L("okbtn")), cfg.ClosestValue(L("btnok"))));
	}

	[Fact]
	public void CountersShowGameValuesOrSavedOnesInTheMenu()
	{
		var s = Start();
		s.gameManager.scores = 7;
		// Money goes through AddMoney, and the step lets the counters refresh before their text is
		// read.
		s.gameManager.AddMoney(12);
		s.gameManager.xp = 30;
		UnityHost.Step(0.02f);
		Assert.Equal(("7", "12", "30"), (s.scoresText.text, s.crystalsText.text, s.xpText.text));

		UnityHost.Reset();
		SceneManager.LoadScene("menu");
		PlayerPrefs.SetInt("crystals", 4);
		PlayerPrefs.SetInt("xp", 9);
		// In the menu, with a MenuManager and no game, counters read saved crystals and xp from
		// PlayerPrefs, and scores show 0.
		new GameObject("Menu").AddComponent<MenuManager>();
		Text Counter(CounterType t)
		{
			var x = new GameObject(t.ToString()).AddComponent<Text>();
			x.gameObject.AddComponent<CounterUpdater>().counterType = t;
			return x;
		}
		var (scores, crystals, xp) = (Counter(CounterType.Scores), Counter(CounterType.Crystals), Counter(CounterType.Xp));
		UnityHost.Step(0.02f);
		Assert.Equal(("0", "4", "9"), (scores.text, crystals.text, xp.text));
	}

	[Fact]
	public void FoodInReachIsEatenUpThenGoesOrResets()
	{
		var s = Start();
		var items = s.prefabs.items[0].container;
		GameObject a = items.GetChild(0).gameObject, b = items.GetChild(1).gameObject;
		var food = a.GetComponent<Food>();
		// Both stats start at 50, so each restore shows as an exact gain in the asserts below.
		s.health.Value = s.satiety.Value = 50;
		s.Trigger(a, true);
		Assert.True(s.eat.button.gameObject.activeSelf);
		Bite(s);
		Assert.Equal(50 + food.healthRestore, s.health.Value, 3);
		Assert.Equal(50 + food.satietyRestore, s.satiety.Value, 3);
		Assert.False(s.eat.button.gameObject.activeSelf);
		// One food eaten scores 2.
		Assert.Equal(2, s.gameManager.scores);
		// Eaten food lingers for about a second: still there after 0.9 s, destroyed by 1.1 s.
		SceneTests.Run(0.9f);
		Assert.True(a != null);
		SceneTests.Run(0.2f);
		Assert.True(a == null);

		b.GetComponent<Food>().infinite = true;
		s.Trigger(b, true);
		Bite(s);
		SceneTests.Run(1.2f);
		Assert.True(b != null);
		// Infinite food stays, resets its progress to 0, and scores another 2, bringing the total
		// to 4.
		Assert.Equal((0f, 4), (b.GetComponent<Food>().progress, s.gameManager.scores));

		// Each berry has needToDestroyParent set. The bush outlives the first berry and is gone
		// after the second.
		var bush = new GameObject("Bush");
		GameObject Berry()
		{
			var g = Object.Instantiate(s.foodPrefabs[0].gameObject, bush.transform);
			g.tag = "food";
			g.GetComponent<Food>().needToDestroyParent = true;
			return g;
		}
		foreach (var berry in new[] { Berry(), Berry() })
		{
			Assert.True(bush != null);
			s.Trigger(berry, true);
			Bite(s);
			SceneTests.Run(1.2f);
		}
		Assert.True(bush == null);
	}

	[Fact]
	public void SuperAttackNeedsAnEnemyAndEnduranceThenPaysForKills()
	{
		var s = Start();
		var prey = new[] { Near(s, s.neutralPrefab), Near(s, s.enemyPrefab), Near(s, s.bossPrefab) };
		// The super attack stays inactive until an enemy is in reach.
		Assert.False(s.superAttack.active);
		foreach (var p in prey)
			s.Trigger(p.gameObject, true);
		UnityHost.Step(0.02f);
		Assert.True(s.superAttack.button.gameObject.activeSelf);
		s.endurance.Value = 20;
		// With endurance at 20 the press does nothing: no damage and no cooldown.
		s.superAttack.button.onClick.Invoke();
		Assert.Equal((100f, 0f), (prey[0].GetAbility<Health>().Value, s.superAttack.buttonCoolDown.timer));
		s.endurance.Value = 100;
		s.superAttack.level = 1;
		s.superAttack.button.onClick.Invoke();
		// A full-endurance hit at level 1 takes each prey from 100 to 65 and sets the cooldown to
		// end 10 s after now.
		Assert.All(prey, p => Assert.Equal(65f, p.GetAbility<Health>().Value));
		Assert.Equal(10f, s.superAttack.buttonCoolDown.timer - Time.time, 3);
		// Two more hits of 35 (65 to 30, then below zero) kill all three. They pay 25 + 50 + 100
		// crystals, and the boss counts toward both the predator and the boss missions.
		s.superAttack.button.onClick.Invoke();
		s.superAttack.button.onClick.Invoke();
		Assert.Equal(25 + 50 + 100, s.gameManager.crystals);
		Assert.Equal((1, 2, 1), (Pref("mission_KillPeacefulAnimal"), Pref("mission_KillPredator"), Pref("mission_KillBoss")));
		SceneTests.Run(0.1f);
		// With every prey dead, the attack turns inactive within 0.1 s.
		Assert.False(s.superAttack.active);
	}

	[Fact]
	public void DeadEnemiesInReachBecomeFood()
	{
		var s = Start();
		var wolf = Near(s, s.enemyPrefab);
		wolf.GetAbility<Health>().ApplyDamage(999, true);
		s.Trigger(wolf.gameObject, true);
		// A corpse killed before it is triggered becomes food at once and offers both eat and
		// grab.
		Assert.True(wolf.CompareTag("food") && s.eat.button.gameObject.activeSelf);
		Assert.True(s.grab.button.gameObject.activeSelf, "a corpse in reach is offered to grab");
		Assert.Same(wolf.GetComponent<Food>(), s.eat.food);

		var (deer, mouse) = (Near(s, s.neutralPrefab), Near(s, s.mousePrefab));
		s.Trigger(deer.gameObject, true);
		s.Trigger(mouse.gameObject, true);
		deer.GetAbility<Health>().ApplyDamage(999, true);
		mouse.GetAbility<Health>().ApplyDamage(999, true);
		// Prey already in reach when it dies keeps its tag until the next frame. The mouse then
		// turns into specialFood, and the eat target moves to it.
		Assert.True(mouse.CompareTag("mouse"));
		UnityHost.Step(0.02f);
		Assert.True(deer.CompareTag("food") && mouse.CompareTag("specialFood"));
		Assert.Same(mouse.GetComponent<Food>(), s.eat.food);
		Assert.True(s.eat.button.gameObject.activeSelf && s.grab.button.gameObject.activeSelf);

		var bones = Near(s, s.neutralPrefab);
		bones.GetAbility<Health>().isUneatable = true;
		s.Trigger(bones.gameObject, true);
		bones.GetAbility<Health>().ApplyDamage(999, true);
		UnityHost.Step(0.02f);
		// An uneatable corpse keeps its neutral tag.
		Assert.True(bones.CompareTag("neutral"));
	}

	[Fact]
	public void ChildrenAreMadeAtHomeThenDieOrGrowUpIntoAllies()
	{
		var s = Start();
		s.Trigger(s.home, true);
		s.makeChild.button.onClick.Invoke();
		UnityHost.Step(0.02f);
		var child = Assert.Single(s.parent.childs);
		Assert.Equal(1, Pref("childsCount"));
		// Only one child can be made at a time: the button goes inactive while a child lives.
		Assert.False(s.makeChild.active);
		child.GetAbility<Health>().ApplyDamage(999, false);
		// Losing the last child reactivates making one and shows the starvation message.
		Assert.True(s.makeChild.active);
		Assert.Equal("All your kids starved to death!", s.gameManager.infoText.text);

		s.makeChild.button.onClick.Invoke();
		UnityHost.Step(0.02f);
		child = s.parent.childs[0];
		// With stageTime 1, the child is Child by 1.5 s and Teen by 2.5 s. As a teen it leaves the
		// parent's childs and joins the allies.
		child.stageTime = 1;
		SceneTests.Run(1.5f);
		Assert.Equal(Age.Child, child.age);
		SceneTests.Run(1);
		Assert.Equal(Age.Teen, child.age);
		Assert.Empty(s.parent.childs);
		Assert.Contains(child.GetAbility<AllyAbility>(), s.getAllys.allies);

		s = GameScene.Build();
		// The saved grown child is set after Build but before any frame, as a count plus a
		// parenthesised "x, y, z" position, so the scene places it at (5, 0, 5) on load.
		PlayerPrefs.SetInt("grownChildsCount", 1);
		PlayerPrefs.SetString("grownChild_0", "(5, 0, 5)");
		SceneTests.Run(0.04f);
		var grown = Assert.Single(s.parent.grownChilds).child;
		Assert.Equal(new Vector3(5, 0, 5), grown.animal.transform.position);
		// Meeting the grown child makes it an ally, removes it from grownChilds and brings the
		// saved count back to 0.
		s.Trigger(grown.animal.gameObject, true);
		Assert.Contains(grown.GetAbility<AllyAbility>(), s.getAllys.allies);
		Assert.Empty(s.parent.grownChilds);
		Assert.Equal(0, Pref("grownChildsCount"));
	}

	[Fact]
	public void DeadBotsCorpseStaysTwoMinutesAndSavedCountsGoDown()
	{
		var s = Start();
		var ally = Near(s, s.allyPrefab);
		s.Trigger(ally.gameObject, true);
		s.Trigger(s.home, true);
		s.makeChild.button.onClick.Invoke();
		UnityHost.Step(0.02f);
		var cub = s.parent.childs[0].animal;
		Assert.Equal((1, 1), (Pref("alliesCount"), Pref("childsCount")));
		cub.GetAbility<Health>().ApplyDamage(999, true);
		ally.GetAbility<Health>().ApplyDamage(999, true);
		// Saved counts and the live ally count drop in the same call as the death, before any
		// frame runs.
		Assert.Equal((0, 0, 0), (Pref("alliesCount"), Pref("childsCount"), s.getAllys.alliesCount));
		Assert.Empty(s.getAllys.allies);
		// Corpses stay for two minutes: present at 119.5 s and gone one second later.
		SceneTests.Run(119.5f);
		Assert.True(ally != null && cub != null);
		SceneTests.Run(1);
		Assert.True(ally == null && cub == null);
	}
}
