/*
 * Checks world behaviour of a built scene run in 0.02 s frames: item spawning and refills, camera
 * rigs, the door, cooldowns, the bot ring, drag-to-look, and the health, hunger, sleep, endurance,
 * regeneration, sprint and swim stats. Go builds the scene and runs 0.1 s by default. D and Pose
 * compare rotations without depending on how Euler angles are written, since the same pose can
 * read 359 or -1.
 */
using System;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	static GameScene Go(float t = 0.1f)
	{
		var s = GameScene.Build();
		Run(t);
		return s;
	}

	static void Run(float t) => SceneTests.Run(t);

	/// <summary>
	/// Gives the unsigned angle between two headings in degrees by folding the difference into
	/// -180..180. For example, D(359, 1) gives (358 + 540) % 360 - 180 = -2, so 2.
	/// </summary>
	static float D(float a, float b) => Math.Abs(((a - b) % 360 + 540) % 360 - 180);

	static void Pose(Transform t, float x, float y)
	{
		var q = Quaternion.Euler(x, y, 0);
		// Compares the forward and up vectors against Euler(x, y, 0) with a combined tolerance of
		// 1e-3, so equivalent Euler triples still pass.
		Assert.True((t.forward - q * Vector3.forward).magnitude + (t.up - q * Vector3.up).magnitude < 1e-3f, t.eulerAngles.ToString());
	}

	[Fact]
	public void ItemsSpawnTaggedAtPointsAndPollRefills()
	{
		var s = Go();
		var it = s.prefabs.items[0];
		// Counts distinct z positions among the spawned items, which shows whether items sit on
		// separate points.
		int Spread() => it.container.Childs().Select(t => t.position.z).Distinct().Count();
		Assert.Equal(4, it.container.childCount);
		Assert.Equal(4, Spread());
		Assert.All(it.container.Childs(), t => Assert.True(t.CompareTag("food") && it.points.Any(p => p.position == t.position)));
		GameObject.Destroy(s.food);
		// The destroyed item is not refilled within 2.5 s but is back on a free point by 3.1 s.
		Run(2.5f);
		Assert.Equal(3, it.container.childCount);
		Run(0.6f);
		Assert.Equal(4, Spread());

		// Every point taken: a destroyed item is refilled on its own point.
		var pts = new GameObject("AllPoints").transform;
		for (int i = 0; i < 2; i++)
			new GameObject("P" + i).transform.SetParent(pts);
		// P0 stays at the origin and P1 sits at x = 3, so two distinct x values below show both
		// points filled.
		pts.GetChild(1).position = Vector3.right * 3;
		var all = new GamePrefabs.GameItem { name = "All", tag = "", items = it.items, pointsContainer = pts, keepCount = true };
		s.prefabs.items.Add(all);
		all.Spawn();
		GameObject.Destroy(all.container.GetChild(0).gameObject);
		Run(3.1f);
		Assert.Equal(2, all.container.childCount);
		Assert.Equal(2, all.container.Childs().Select(t => t.position.x).Distinct().Count());
	}

	[Fact]
	public void CameraFollowsHardOrWithSoftenedPitch()
	{
		var s = Go();
		Transform cam = s.cameraRig.transform, ry = s.rotateCam.camRigY, place = ry.GetChild(0);
		var other = new GameObject("Cam2").transform;
		other.SetParent(ry);
		other.rotation = Quaternion.Euler(350, 0, 0);
		var cam2 = other.gameObject.AddComponent<CameraRig>().transform;
		s.rotateCam.camRigX.Rotate(0, 90, 0);
		ry.Rotate(20, 0, 0);
		Run(0.04f);
		// The rig sits exactly on the first child of the Y rig. Softened, it reaches pitch 30 and
		// yaw 90, while the second rig levels to pitch 0.
		Assert.True(cam.position == place.position);
		Pose(cam, 30, 90);
		Pose(cam2, 0, 90);
		s.cameraRig.hardRig = true;
		ry.Rotate(-60, 0, 0);
		Run(0.04f);
		// With hardRig the camera follows to pitch -20. Switching it off again brings it back to
		// 0.
		Pose(cam, -20, 90);
		s.cameraRig.hardRig = false;
		Run(0.04f);
		Pose(cam, 0, 90);
	}

	[Fact]
	public void DoorSwingsAwayStaysOpenWhileOccupiedThenCloses()
	{
		var s = Go();
		var hinge = s.door.transform.parent;
		s.Trigger(s.door.gameObject, true);
		Run(1.1f);
		// Facing along +z the door swings to 0, and it stays there as long as OnTriggerStay keeps
		// coming (150 frames, 3 s).
		Assert.True(D(hinge.eulerAngles.y, 0) < 2);
		for (int i = 0; i < 150; i++)
		{
			s.door.gameObject.SendMessage("OnTriggerStay", s.playerTriggerCollider);
			UnityHost.Step(0.02f);
		}
		Assert.True(D(hinge.eulerAngles.y, 0) < 2);
		Run(2.2f);
		// About 2.2 s after stays stop, it is back at 90.
		Assert.Equal(90, hinge.eulerAngles.y, 2);
		s.Trigger(s.door.gameObject, false);
		s.player.transform.rotation = Quaternion.Euler(0, 180, 0);
		s.Trigger(s.door.gameObject, true);
		Run(1.1f);
		// Turned around, the player makes it swing to 180 instead.
		Assert.True(D(hinge.eulerAngles.y, 180) < 2);
	}

	[Fact]
	public void CooldownBlocksButtonForScaledTime()
	{
		var s = Go();
		var b = s.superAttack.button;
		var cd = s.superAttack.buttonCoolDown;
		b.gameObject.SetActive(true);
		Run(0.04f);
		cd.CD_multiplier = 1.5f;
		// Two seconds scaled by 1.5 gives 3 s. At 2.9 s the button is still locked with a fill of
		// about 0.1 / 3, and by 3.1 s it is usable.
		cd.SetTimer(2);
		Run(2.9f);
		Assert.False(b.interactable);
		Assert.InRange(cd.GetComponent<Image>().fillAmount, 0.001f, 0.1f);
		Run(0.2f);
		Assert.True(b.interactable);
	}

	[Fact]
	public void BotsKeptInRingCulledRefilledAlliesPlaced()
	{
		var s = Go();
		var bm = s.bots;
		void Ring()
		{
			Assert.Equal(10, bm.spawnedTransforms.Distinct().Count());
			Assert.Equal(10, bm.bots.Count);
			// Ten bots, each on its own spawn transform, 100 to 150 units from the origin.
			Assert.All(bm.bots, b => Assert.InRange(b.transform.position.magnitude, 100, 150));
		}
		Ring();
		var allies = bm.bots[0].transform.parent.Childs().Where(t => !bm.bots.Contains(t.GetComponent<Bot>())).ToList();
		Assert.Equal(2, allies.Count);
		// The two bots that are not in the ring list are allies, placed behind the origin (z < -1)
		// and off to a side (|x| > 1).
		Assert.All(allies, a => Assert.True(a.GetComponentInChildren<AllyAbility>() != null && a.position.z < -1 && Math.Abs(a.position.x) > 1));
		s.player.transform.position = new Vector3(0, 0, 1000);
		Run(0.1f);
		// Moving the player 1000 away culls every bot within 0.1 s, and returning refills the ring
		// within 0.5 s.
		Assert.Empty(bm.bots);
		Assert.Empty(bm.spawnedTransforms);
		s.player.transform.position = Vector3.zero;
		Run(0.5f);
		Ring();
		bm.botCheckStep = 5;
		UnityHost.Step(0.02f);
		// With a check step of 5, the step counter reads 1 and then 0 over the next two frames.
		Assert.Equal(1, bm.currentStep);
		UnityHost.Step(0.02f);
		Assert.Equal(0, bm.currentStep);
	}

	[Fact]
	public void DragTurnsRigsAndWalkingEasesThemBack()
	{
		var s = Go();
		Transform rx = s.rotateCam.camRigX, ry = s.rotateCam.camRigY;
		s.move.moveDirection = new Vector3(0, 0, 0.5f);
		s.controls.PointerDown(new PointerEventData { position = new Vector2(500, 500) });
		s.controls.Drag(new PointerEventData { position = new Vector2(284, 68) });
		Run(0.2f);
		// The drag from (500, 500) to (284, 68) settles at pitch 2 and yaw -1. D is used because
		// the yaw reads back as 359.
		Assert.True(D(ry.localRotation.eulerAngles.x, 2) < 0.01f && D(rx.localRotation.eulerAngles.y, -1) < 0.01f);
		s.controls.PointerExit(null);
		Run(1);
		// After PointerExit, walking forward at 0.5 eases both rigs back to 0 within a second.
		Assert.True(D(ry.localRotation.eulerAngles.x, 0) < 0.01f && D(rx.localRotation.eulerAngles.y, 0) < 0.01f);
	}

	[Fact]
	public void HealthDamageDeathRegenResurrect()
	{
		var s = Go();
		var h = s.health;
		h.ApplyDamage(30, true);
		Assert.Equal(70, h.Value);
		// A hit shows the damage fader almost opaque, and it fades fully within 0.5 s.
		Assert.True(s.ui.damageFader.color.a > 0.9f);
		Run(0.5f);
		Assert.Equal(0, s.ui.damageFader.color.a);
		h.Regen(10);
		Assert.Equal(80, h.Value);
		// A fatal hit returns true, switches to Lose and stops movement until Resurrect restores
		// full health and movement.
		Assert.True(h.ApplyDamage(100, true));
		Assert.Equal(GameManager.GameState.Lose, s.gameManager.state);
		Assert.False(s.move.active);
		h.Resurrect();
		Assert.Equal(100, h.Value);
		Assert.True(s.move.active);
	}

	[Fact]
	public void HungerAndThirstFallAndHurtOnlyWhenEmpty()
	{
		var s = Go();
		// The scene itself is the deactivator key, so regeneration cannot hide the hunger damage.
		s.regeneration.AddDeactivator(s);
		s.satiety.Value = s.waterStat.Value = 5.5f;
		Run(10);
		// Both fall 0.5 per second: 5.5 to 0.5 in 10 s, with no damage while anything is left.
		Assert.Equal(0.5, s.satiety.Value, 1);
		Assert.Equal(0.5, s.waterStat.Value, 1);
		Assert.Equal(100, s.health.Value);
		Run(4);
		// After four more seconds, about three of them spent empty, health is 94.8.
		Assert.Equal(94.8, s.health.Value, 1);
	}

	[Fact]
	public void HomeOffersSleepThatPausesAndRestores()
	{
		var s = Go();
		Assert.False(s.sleep.button.gameObject.activeInHierarchy);
		s.Trigger(s.home, true);
		Assert.True(s.sleep.button.gameObject.activeInHierarchy);
		s.health.Value = 40;
		s.sleepiness.Value = 50;
		s.sleep.button.onClick.Invoke();
		Run(2);
		// Sleeping stops time after about 2 s and restores it by 8.5 s, with sleepiness and health
		// refilled and movement back.
		Assert.Equal(0, Time.timeScale);
		Run(6.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.InRange(s.sleepiness.Value, 99, 100);
		Assert.Equal(100, s.health.Value);
		Assert.True(s.move.active);
		s.Trigger(s.home, false);
		// Away from home, letting sleepiness drain forces sleep within 3 s, and that sleep ends
		// with sleepiness between 30 and 40.
		s.sleepiness.Value = 5.1f;
		Run(3);
		Assert.Equal(0, Time.timeScale);
		Run(6.5f);
		Assert.InRange(s.sleepiness.Value, 30, 40);
	}

	[Fact]
	public void EnduranceRegensBySpeedAndLowHalvesWalking()
	{
		var s = Go(0.25f);
		var e = s.endurance;
		e.Value = 50;
		foreach (var (z, v) in new[] { (0f, 60f), (0.3f, 65f), (0.8f, 65f) })
		{
			s.move.moveDirection = new Vector3(0, 0, z);
			Run(1);
			// Regen per second depends on input: 10 standing, 5 at 0.3, none at 0.8.
			Assert.Equal(v, e.Value, 1);
		}
		s.move.moveDirection = Vector3.zero;
		e.Value = 5;
		// Setting endurance to 5 halves walking speed immediately, with no frame needed. A second
		// of standing regen (to 15) restores it.
		Assert.Equal(0.5f, s.move.speedMultiplyer);
		Run(1);
		Assert.Equal(1f, s.move.speedMultiplyer);
	}

	[Fact]
	public void RegenerationHealsAtLevelRateOnlyWhileFed()
	{
		var s = GameScene.Build();
		s.regeneration.level = 2;
		Run(0.5f);
		s.health.Value = 50;
		Run(2);
		// Level 2 heals 1.5 per second (50 to 53 in 2 s). With satiety held at 0.1, healing stops.
		Assert.Equal(53, s.health.Value, 1);
		s.satiety.lowingSpeed = 0;
		s.satiety.Value = 0.1f;
		Run(2);
		Assert.Equal(53, s.health.Value, 1);
	}

	[Fact]
	public void SprintMultipliesMovesDrainsAndLocksWhenTired()
	{
		var s = Go();
		s.move.moveDirection = Vector3.forward;
		s.sprintButton.onClick.Invoke();
		Assert.True(s.sprint.active);
		Assert.Equal(1.5f, s.move.speedMultiplyer);
		Assert.Equal(1.5f, s.swim.speedMultiplyer);
		Run(1);
		// One second of sprinting drains 5 endurance, and the 1.5 multiplier applies to both
		// walking and swimming.
		Assert.Equal(95, s.endurance.Value, 1);
		s.sprintButton.onClick.Invoke();
		Assert.Equal(1f, s.move.speedMultiplyer);
		Assert.Equal(1f, s.swim.speedMultiplyer);
		s.sprintButton.onClick.Invoke();
		s.endurance.Value = 5;
		Run(0.04f);
		// At 5 endurance the sprint switches itself off within two frames and its button locks.
		Assert.False(s.sprint.active || s.sprintButton.interactable);
		Assert.Equal(1f, s.swim.speedMultiplyer);
	}

	[Fact]
	public void WaterOffersDiveAndSwimmingSwapsWalkingForVelocity()
	{
		var s = Go();
		var rb = s.player.rb;
		s.Trigger(s.water, true);
		Assert.True(s.diveButton.gameObject.activeSelf);
		s.diveButton.onClick.Invoke();
		Assert.True(s.swim.active && s.swimControls.activeSelf);
		// Diving swaps walking for swimming: movement and gravity are off, and the dive button
		// hides.
		Assert.False(s.move.active || rb.useGravity || s.diveButton.gameObject.activeSelf);
		s.swim.Up(true);
		Run(1);
		// Holding up for a second gives a forward z velocity above 1 and moves the player past z =
		// 1.
		Assert.True(rb.velocity.z > 1 && s.player.transform.position.z > 1);
		s.Trigger(s.water, false);
		// Leaving the water restores walking and gravity and ends swimming.
		Assert.True(s.move.active && rb.useGravity);
		Assert.False(s.swim.active || s.swimControls.activeSelf);
	}
}
