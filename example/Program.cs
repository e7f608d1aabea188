using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LANRIDOR;

// The host's part: runs the example scene for the given seconds in 0.02 s frames, walks the player
// down its road past the door, food, water and home, and clicks a shown button now and then.
float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
var s = GameScene.Build();
var inside = new HashSet<GameObject>();
var buttons = new[] { s.eat.button, s.makeChild.button, s.sleep.button, s.attack.button, s.superAttack.button, s.grab.button, s.diveButton };
for (int f = 1; f <= seconds * 50; f++)
{
	s.move.moveDirection = new Vector3(0, 0, s.swim.active ? 0 : 0.5f);
	s.swim.Up(true);
	UnityHost.Step(0.02f);
	if (f == 1)
		System.Console.WriteLine($"sheet {GameManager.balanceSheetId}: reward {s.gameManager.standartReward}, start money {s.gameManager.paidVersionStartMoney}, rewards "
			+ string.Join(", ", s.rewards.rewards.ConvertAll(r => r.name + " " + r.value)));

	// Trigger enter/exit for whatever comes within 3 m of the player or leaves it.
	var p = s.player.transform.position;
	inside.RemoveWhere(o => o == null);
	var near = new List<GameObject> { s.door.gameObject, s.water, s.home };
	foreach (var t in s.prefabs.items[0].container.Childs())
		near.Add(t.gameObject);
	foreach (var o in near)
	{
		bool n = (o.transform.position - p).magnitude < 3;
		if (n ? inside.Add(o) : inside.Remove(o))
			s.Trigger(o, n);
	}

	if (f == 100 || f == 150)
		s.sprintButton.onClick.Invoke();
	if (f % 25 == 0)
		foreach (var b in buttons)
			if (b.gameObject.activeInHierarchy && b.interactable)
			{
				b.onClick.Invoke();
				break;
			}
	if (f % 50 == 0)
		System.Console.WriteLine(System.FormattableString.Invariant(
			$"{f / 50,3}s hp {s.health.Value:F0} food {s.satiety.Value:F0} water {s.waterStat.Value:F0} sleep {s.sleepiness.Value:F0} endurance {s.endurance.Value:F0} pos ({p.x:F1}, {p.z:F1}) bots {s.bots.bots.Count} items {s.prefabs.items[0].container.childCount} scores {s.scoresText.text} crystals {s.crystalsText.text} xp {s.xpText.text}"));
}
