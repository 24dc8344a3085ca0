/*
 * Drives combat scenes through the Game helper. Each test loads a fresh level with Game.Play, hits
 * or moves objects, and advances time with Game.Run or Engine.Step. It then asserts on components,
 * animator flags, clone counts and UI text. Game.Move places an object and steps one frame, so
 * triggers react before the next check. Static helpers bundle repeated checks: AssertStopped for a
 * dead body, and Target, AssertTakenDown and AssertLockedFor for takedowns. A second Game.Play in
 * a test starts its second half from a freshly loaded scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Checks the signs of a dead body together: AI, nav agent and capsule off, rigidbody
	/// kinematic, Dead set, radarSprite hidden and the tag cleared. A missing radarSprite child
	/// makes Find return null and throws here.
	/// </summary>
	static void AssertStopped(GameObject body)
	{
		Assert.False(body.GetComponent<AICharacterControl>().enabled);
		Assert.False(body.GetComponent<NavMeshAgent>().enabled);
		Assert.False(body.GetComponent<CapsuleCollider>().enabled);
		Assert.True(body.GetComponent<Rigidbody>().isKinematic);
		Assert.True(body.GetComponent<Animator>().GetBool("Dead"));
		Assert.False(body.transform.Find("radarSprite").gameObject.activeSelf);
		Assert.Equal("Untagged", body.tag);
	}

	[Fact]
	public void J18_Hunt_a_food_animal_that_flees_and_bleeds()
	{
		Game.Play();
		var deer = Game.Get<AnimalScript>("Deer");
		var captive = Game.Get<Animator>("Captive");
		// One hit of 10 leaves health at 20, spawns one blood clone, plays the first hit clip and
		// panics the captive.
		deer.GetHit(10);
		Assert.Equal(20, deer.GetComponent<HealthManager>().health);
		Assert.Equal(1, Game.Count("Blood(Clone)"));
		Assert.Equal(deer.getHitAudio[0], deer.GetComponent<AudioSource>().played.Single());
		Assert.True(captive.GetBool("PanicStand"));
		// After 0.1 s the deer flees, and its AI target is the safe point at currentSafePoint.
		Game.Run(0.1f);
		int first = deer.currentSafePoint;
		Assert.Same(deer.safePoints[first], deer.GetComponent<AICharacterControl>().target);
		// PanicStand is cleared first, so the test shows the second hit panics no one while the
		// deer still picks a different safe point.
		captive.SetBool("PanicStand", false);
		deer.GetHit(10);
		Game.Run(0.1f);
		Assert.NotEqual(first, deer.currentSafePoint);
		Assert.False(captive.GetBool("PanicStand"));
		// Each hit removes 10, so the third hit takes the deer from 10 to 0. The food count
		// becomes 1, one meat clone drops, and the reward replaces the hint.
		deer.GetHit(10);
		Assert.Equal("1", Game.Text(Game.UI.foodCount_UI));
		AssertStopped(deer.gameObject);
		Assert.Equal(1, Game.Count("Meat(Clone)"));
		Assert.True(Game.Shown("FoodReward"));
		Assert.False(Game.Shown("FoodHint"));

		// In a fresh scene, driving the car onto the deer's x and z also kills it.
		Game.Play();
		deer = Game.Get<AnimalScript>("Deer");
		Game.Move(Game.Find("Car"), deer.transform.position.x, deer.transform.position.z);
		Assert.True(deer.isDead);
	}

	[Fact]
	public void J19_A_wild_animal_closes_in_punches_hits_once_per_swing_and_dies()
	{
		Game.Play();
		var boar = Game.Get<WildAnimal>("BOAR");
		var animator = boar.GetComponent<Animator>();
		// This spot is 4 units from the origin, a 3-4-5 triangle scaled by 0.8. The hit makes the
		// player the boar's AI target.
		boar.transform.position = new Vector3(2.4f, 0, 3.2f);
		boar.GetHit(10);
		Assert.Same(Game.Player.transform, boar.GetComponent<AICharacterControl>().target);
		Assert.Equal(1, Game.Count("Blood(Clone)"));
		Game.Run(2.5f);
		Assert.True(animator.GetBool("FightStance"));
		// 216.87 degrees is atan2(-2.4, -3.2), the yaw from (2.4, 3.2) toward the origin.
		Assert.Equal(216.87f, boar.transform.localEulerAngles.y, 1);
		Assert.False(animator.GetBool("Punch"));
		// Punch comes only after 1.5 s more in fight stance, and HitStick after 3 s beyond that.
		Game.Run(1.5f);
		Assert.True(animator.GetBool("Punch"));
		Assert.False(animator.GetBool("HitStick"));
		Game.Run(3);
		Assert.True(animator.GetBool("HitStick"));

		// One armed swing costs the player 10. By 1.5 s the forearm collider is off and health is
		// still 90, so a swing lands once.
		boar.SetHittingTrue();
		Game.Run(0.1f);
		Assert.Equal(90, Game.Motor.currentHealth);
		Game.Run(1.5f);
		Assert.False(boar.forearm.GetComponent<Collider>().enabled);
		Assert.Equal(90, Game.Motor.currentHealth);
		animator.SetBool("Punch", false);
		Game.Move(Game.Player, 30, 0);
		Game.Run(6);
		Assert.False(animator.GetBool("Punch"));

		// With the player 4 units to the boar's -x side, the click turns the player to yaw 90,
		// facing +x.
		Game.Player.transform.position = boar.transform.position - new Vector3(4, 0, 0);
		Engine.Click(boar.gameObject);
		Assert.Equal(90, Game.Player.transform.localEulerAngles.y, 1);

		// A 100-point hit kills the boar and the counter reads 1 / 3. The body disappears between
		// 2.9 and 3.1 s later.
		boar.GetHit(100);
		Assert.Equal("1 / 3", Game.Text(Game.UI.people_text_UI));
		Assert.False(boar.forearm.GetComponent<AnimalAttack>().enabled);
		Assert.False(boar.enabled);
		AssertStopped(boar.gameObject);
		Game.Run(2.9f);
		Assert.True(Game.Shown("BOAR"));
		Game.Run(0.2f);
		Assert.False(Game.Shown("BOAR"));
	}

	[Fact]
	public void J19_Enemies_alert_partners_by_rule_run_lists_by_kills_and_die_under_a_car()
	{
		Game.Play();
		var enemy = Game.Get<EnemyAI>("Enemy");
		var shooter = Game.Get<EnemyAI>("Shooter");
		// A 10-point hit does not alert the partner, but the killing hit does.
		enemy.GetHit(10);
		Assert.False(shooter.playerDetected);
		enemy.GetHit(100);
		Assert.True(shooter.playerDetected);
		Assert.Same(Game.Player.transform, shooter.GetComponent<AICharacterControl>().target);
		Assert.True(Game.Shown("EnemyReward"));
		Assert.True(Game.Shown("EnemyHint"));
		// The boar and the shooter bring the count to 3 / 3, so wild animals count as kills.
		// EnemyHint goes only after a further hit on the first enemy.
		Game.Get<WildAnimal>("BOAR").GetHit(100);
		Game.Move(Game.Find("Car"), shooter.transform.position.x, shooter.transform.position.z);
		Assert.True(shooter.isDead);
		Assert.Equal("3 / 3", Game.Text(Game.UI.people_text_UI));
		Assert.True(Game.Shown("EnemyHint"));
		enemy.GetHit(10);
		Assert.False(Game.Shown("EnemyHint"));

		// Even with the player inactive, a car kill alerts the partner shooter.
		Game.Play();
		enemy = Game.Get<EnemyAI>("Enemy");
		Game.Player.SetActive(false);
		Game.Move(Game.Find("Car"), enemy.transform.position.x, enemy.transform.position.z);
		Assert.True(enemy.isDead);
		Assert.True(Game.Get<EnemyAI>("Shooter").playerDetected);
	}

	[Fact]
	public void J19_A_shooter_aims_and_fires_a_burst_of_3_then_1_every_5_s()
	{
		Game.Play();
		var shooter = Game.Find("Shooter");
		var animator = shooter.GetComponent<Animator>();
		// Fire is counted and cleared every frame, so each raise counts once.
		shooter.transform.position = new Vector3(0, 0, 6);
		shooter.GetComponent<EnemyAI>().playerDetected = true;
		shooter.GetComponent<AICharacterControl>().target = Game.Player.transform;
		int shots = 0;
		for (int frame = 1; frame <= 600; frame++)
		{
			Engine.Step();
			if (animator.GetBool("Fire")) { shots++; animator.SetBool("Fire", false); }
			// The burst gives three shots by frame 50 with Aim held, none more by frame 250, and
			// two more by frame 600.
			if (frame == 50) { Assert.Equal(3, shots); Assert.True(animator.GetBool("Aim")); }
			if (frame == 250) Assert.Equal(3, shots);
		}
		Assert.Equal(5, shots);
		// The shooter closes in from z 6 and stops between 4.8 and 5.
		Assert.InRange(shooter.transform.position.z, 4.8f, 5);
	}

	[Fact]
	public void J20_Enemy_weapons_panic_captives_store_targets_and_damage_them()
	{
		Game.Play();
		var shooter = Game.Find("Shooter");
		var weapons = shooter.GetComponent<WeaponManagerScript>();
		var captive = Game.Get<NPCScript>("Captive");
		// Facing the captive stores it as lastTarget and sets PanicAfraid. Its AI target is empty
		// at 1.9 s and is a safe point by 2.1 s.
		shooter.transform.LookAt(captive.transform);
		Game.Run(0.1f);
		Assert.True(captive.animator.GetBool("PanicAfraid"));
		Assert.Same(captive.gameObject, weapons.lastTarget);
		Game.Run(1.8f);
		Assert.Null(captive.GetComponent<AICharacterControl>().target);
		Game.Run(0.2f);
		Assert.Contains(captive.GetComponent<AICharacterControl>().target, captive.safePoints);

		shooter.transform.LookAt(Game.Player.transform);
		Game.Run(0.1f);
		Assert.Same(Game.Player, weapons.lastTarget);
		Assert.True(weapons.lookingAtEnemy);
		// Fire hits whatever lastTarget holds: the player and the enemy each drop to 90, and the
		// captive reads 40.
		weapons.Fire();
		Assert.Equal(90, Game.Motor.currentHealth);
		Assert.Equal(weapons.weapons[0].fireSound, weapons.weapons[0].GetComponent<AudioSource>().played.Single());
		Assert.True(weapons.weapons[0].muzzleFlash.activeSelf);
		weapons.lastTarget = Game.Find("Enemy");
		weapons.Fire();
		Assert.Equal(90, weapons.lastTarget.GetComponent<HealthManager>().health);
		weapons.lastTarget = captive.gameObject;
		weapons.Fire();
		Assert.Equal(40, captive.GetComponent<HealthManager>().health);
		weapons.FireButton();
		Assert.True(shooter.GetComponent<Animator>().GetBool("Fire"));
	}

	[Fact]
	public void J21_Player_weapons_switch_target_the_nearest_living_enemy_and_shoot()
	{
		Game.Play();
		var ps = Game.PS;
		// The weapon cycle goes melee, then the plain attack. The gun is a separate toggle that
		// swaps Attack for Fire.
		ps.SelectNextWeapon();
		Assert.True(ps.MeleeButton1.activeSelf && ps.MeleeWeaponMesh.activeSelf);
		Assert.False(ps.Attack_Button.activeSelf || ps.SpecialAttack_Button.activeSelf);
		ps.SelectNextWeapon();
		Assert.False(ps.MeleeButton1.activeSelf || ps.MeleeWeaponMesh.activeSelf);
		Assert.True(ps.Attack_Button.activeSelf);
		ps.Equip_Unequip_Gun();
		Assert.True(ps.FireButton.activeSelf && ps.GunMesh.activeSelf);
		Assert.False(ps.Attack_Button.activeSelf);
		ps.Equip_Unequip_Gun();
		Assert.False(ps.FireButton.activeSelf || ps.GunMesh.activeSelf);

		var enemy = Game.Find("Enemy");
		var shooter = Game.Find("Shooter");
		// The enemy at (4, 3) is 5 units from the origin and the shooter at (-3, 2) is about 3.6,
		// so the shooter is targeted first.
		Game.Move(enemy, 4, 3);
		Game.Move(shooter, -3, 2);
		Assert.Equal(2, ps.enemiesInSight.Count);
		ps.Firing();
		Game.Run(0.02f);
		Assert.Same(shooter, ps.currentFireTarget);
		Assert.True(Game.Player.GetComponent<Animator>().GetBool("Firing"));
		// The dead shooter leaves enemiesInSight and the target moves to the enemy. One WeaponFire
		// leaves that enemy at 50.
		shooter.GetComponent<EnemyAI>().GetHit(1000);
		Game.Run(0.02f);
		Assert.Same(enemy, ps.currentFireTarget);
		Assert.Equal(new[] { enemy }, ps.enemiesInSight);
		ps.WeaponFire();
		Assert.Equal(50, enemy.GetComponent<HealthManager>().health);
		ps.StopFiring();
		Assert.Null(ps.currentFireTarget);
		Assert.False(Game.Player.GetComponent<Animator>().GetBool("Firing"));
	}

	[Fact]
	public void J22_Melee_combos_lock_movement_and_the_melee_part_damages_what_it_enters()
	{
		Game.Play();
		var ps = Game.PS;
		var animator = Game.Player.GetComponent<Animator>();
		// The combo picks Melee1, Melee2 or Melee3. Melee3 locks movement for 5 s and the others
		// for 2 s.
		ps.SpecialMeleeAttack();
		Assert.True(ps.isAttacking);
		Assert.False(Game.Motor.receiveLeftStickInput);
		float locked = animator.GetBool("Melee3") ? 5 : 2;
		Assert.True(animator.GetBool("Melee1") || animator.GetBool("Melee2") || animator.GetBool("Melee3"));
		// Forward input leaves z at 0 while locked, then moves the player once the lock ends.
		Engine.SetAxes(0, 1);
		Game.Run(locked - 0.1f);
		Assert.True(ps.isAttacking);
		Assert.Equal(0, Game.Player.transform.position.z);
		Game.Run(0.2f);
		Engine.SetAxes(0, 0);
		Assert.False(ps.isAttacking);
		Assert.True(Game.Player.transform.position.z > 0);
		Game.Move(Game.Player, 0, 0);
		// In the Driving state, a special melee does not start.
		animator.Play("Driving");
		ps.SpecialMeleeAttack();
		Assert.False(ps.isAttacking);

		// Each entry of the melee part deals 50. An immediate re-entry deals nothing, but after
		// 0.4 s a new entry does.
		ps.SetMeleeHittingTrue();
		var enemy = Game.Find("Enemy");
		Game.Move(enemy, 0, 1.5f);
		Assert.Equal(50, enemy.GetComponent<HealthManager>().health);
		Game.Move(enemy, 0, 5);
		Game.Move(enemy, 0, 1.5f);
		Assert.Equal(50, enemy.GetComponent<HealthManager>().health);
		Game.Run(0.4f);
		Game.Move(enemy, 0, 5);
		Game.Move(enemy, 0, 1.5f);
		Assert.Equal(0, enemy.GetComponent<HealthManager>().health);
		Game.Move(Game.Find("Deer"), 0, 1.5f);
		Assert.Equal(20, Game.Get<HealthManager>("Deer").health);
		Game.Move(Game.Find("BOAR"), 0, 1.5f);
		Assert.Equal(20, Game.Get<HealthManager>("BOAR").health);
	}

	/// <summary>
	/// Puts the enemy 1.3 north of the origin at the yaw: 30 or 330 faces away from the player, 180
	/// faces it.
	/// </summary>
	static GameObject Target(float yaw)
	{
		var enemy = Game.Find("Enemy");
		enemy.transform.localEulerAngles = new Vector3(0, yaw, 0);
		Game.Move(enemy, 0, 1.3f);
		return enemy;
	}

	/// <summary>
	/// The enemy's AI, character, capsule and rigidbody are removed, not just disabled.
	/// </summary>
	static void AssertTakenDown(GameObject enemy, string animation)
	{
		Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(animation));
		Assert.Null(enemy.GetComponent<AICharacterControl>());
		Assert.Null(enemy.GetComponent<ThirdPersonCharacter>());
		Assert.Null(enemy.GetComponent<CapsuleCollider>());
		Assert.Null(enemy.GetComponent<Rigidbody>());
		Assert.False(enemy.transform.Find("EnemyVisionFront").gameObject.activeSelf);
		Assert.False(Game.Motor.receiveLeftStickInput);
	}

	/// <summary>
	/// The lock holds until 0.1 s before the given time and ends by 0.1 s after, clearing the zone
	/// target.
	/// </summary>
	static void AssertLockedFor(float seconds)
	{
		Game.Run(seconds - 0.1f);
		Assert.False(Game.Motor.receiveLeftStickInput);
		Game.Run(0.2f);
		Assert.True(Game.Motor.receiveLeftStickInput);
		Assert.Null(Game.PS.saz.currentTarget);
	}

	[Fact]
	public void J23_Takedown_from_behind_knocks_out_the_enemy()
	{
		Game.Play();
		var enemy = Target(30);
		Assert.True(Game.UI.SpecialAttack.GetComponent<UnityEngine.UI.Button>().interactable);
		Game.PS.SpecialAttack();
		Game.Run(0.02f);
		AssertTakenDown(enemy, "GetKnockOutAnim1");
		Assert.True(Game.Player.GetComponent<Animator>().GetBool("Knockout"));
		AssertLockedFor(5);
		Assert.False(Game.Player.GetComponent<Animator>().GetBool("Knockout"));

		Game.Play();
		enemy = Target(330);
		Game.PS.SpecialAttack();
		Game.Run(0.02f);
		AssertTakenDown(enemy, "GetKnockOutAnim1");
	}

	[Fact]
	public void J23_Takedown_from_the_front_counters()
	{
		Game.Play();
		// From the front, the counter locks for 3 s, and the second counter entry locks for 2 s.
		var enemy = Target(180);
		Game.PS.SpecialAttack();
		Game.Run(0.02f);
		AssertTakenDown(enemy, "GetCounterKnockOutAnim1");
		AssertLockedFor(3);

		Game.Play();
		enemy = Target(180);
		Game.PS.CounterKnockOutAttack2Start();
		Game.Run(0.02f);
		AssertTakenDown(enemy, "GetCounterKnockOut2Anim1");
		AssertLockedFor(2);
	}

	[Fact]
	public void J24_Air_strike_drops_warnings_and_explosions_until_a_shelter_stops_it()
	{
		Game.Play();
		// The explosion follows the warning at the same x, between 1.45 and 1.55 s, as a second
		// warning appears.
		Game.PS.StartAirStrike();
		var warning = Game.Find("ExplosionWarning(Clone)");
		Assert.Equal(0.2f, warning.transform.position.y, 3);
		Assert.InRange(warning.transform.position.z, 0, 9);
		Game.Run(1.45f);
		Assert.Equal(0, Game.Count("Explosion(Clone)"));
		Game.Run(0.1f);
		Assert.Equal(warning.transform.position.x, Game.Find("Explosion(Clone)").transform.position.x);
		Assert.Equal(2, Game.Count("ExplosionWarning(Clone)"));
		Game.Run(1.5f);
		Assert.Equal(2, Game.Count("Explosion(Clone)"));
		// Moving the player to (-40, 20) stops new explosions for 3 s.
		Game.Move(Game.Player, -40, 20);
		int explosions = Game.Count("Explosion(Clone)");
		Game.Run(3);
		Assert.Equal(explosions, Game.Count("Explosion(Clone)"));
	}

	[Fact]
	public void J25_Tank_patrols_attacks_beyond_8_units_and_is_destroyed()
	{
		Game.Play();
		var tank = Game.Get<EnemyTank>("Tank");
		Game.Run(1);
		Assert.Equal(1, tank.waypointID);
		Game.Run(1.5f);
		Assert.Equal(0, tank.waypointID);
		Assert.InRange(tank.transform.position.z, 5, 9);

		// At (112, 5) the marker shows and a shell explodes between 2.9 and 3.1 s. Within 5 units
		// no shell fires, and at 200 units the tank loses the player.
		Game.Move(Game.Player, 112, 5);
		Assert.True(tank.target.activeSelf);
		Game.Run(2.9f);
		Assert.Equal(0, Game.Count("Explosion(Clone)"));
		Game.Run(0.2f);
		Assert.Equal(1, Game.Count("Explosion(Clone)"));
		Game.Move(Game.Player, tank.transform.position.x + 5, tank.transform.position.z);
		Assert.False(tank.target.activeSelf);
		Game.Run(3.5f);
		Assert.Equal(1, Game.Count("Explosion(Clone)"));
		Game.Move(Game.Player, 112, 5);
		Game.Run(3.1f);
		Assert.Equal(2, Game.Count("Explosion(Clone)"));
		Game.Move(Game.Player, 200, 0);
		Assert.False(tank.isPlayerDetected);
		Game.Run(3.1f);
		Assert.Equal(2, Game.Count("Explosion(Clone)"));

		// Two hits are not enough; the third stops the tank and shows SelfDestruction.
		tank.GetHit();
		tank.GetHit();
		Assert.False(Game.Shown("SelfDestruction"));
		tank.GetHit();
		Assert.Equal(0, tank.speed);
		Assert.False(tank.GetComponent<Collider>().enabled);
		Assert.True(Game.Shown("SelfDestruction"));
	}
}
