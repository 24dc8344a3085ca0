/*
 * Exercises first aid, mines, defusing, trees, rocks and the tent, each test from a fresh scene.
 * Counts are checked through GameManager fields and the HUD labels they update. Triggers fire by
 * moving objects with Game.Move, which runs a frame after each placement. Swing re-enters a target
 * from the south, so each call is a new melee hit.
 */
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
	/// <summary>
	/// These buttons hide together while injured and show again after first aid.
	/// </summary>
	static void AssertCombatButtons(bool shown)
	{
		foreach (var button in new[] { Game.UI.attackButton, Game.UI.crouchButton, Game.UI.nextWeapon, Game.UI.walkButton, Game.UI.SpecialAttack })
			Assert.Equal(shown, button.activeSelf);
	}

	[Fact]
	public void J12_First_aid_heals_clears_the_injury_and_refreshes_the_HUD()
	{
		Game.Play(2);
		// Picking 2 shows 2. One use heals 40 to 90, clears walk-only, the injured float and the
		// damage effect, and leaves 1.
		Game.GM.Pick_FirstAid(2);
		Assert.Equal("2", Game.Text(Game.UI.firstAidCount_UI));
		Assert.True(Game.UI.firstAid_UI_Btn.GetComponent<Button>().interactable);
		Game.GM.SetInjury(true);
		Game.Motor.currentHealth = 40;
		Game.GM.Use_FirstAid();
		Assert.False(Game.Motor.isWalkOnly);
		Assert.Equal("1", Game.Text(Game.UI.firstAidCount_UI));
		Assert.Equal(90, Game.Motor.currentHealth);
		Assert.Equal(0, Game.Player.GetComponent<Animator>().GetFloat("injured"));
		Assert.False(Game.Shown("DamageEffect"));
		AssertCombatButtons(true);
		// The HUD lags: it reads 100 at 0.4 s and 90 by 0.6 s.
		Game.Run(0.4f);
		Assert.Equal("100", Game.GM.hud.healthText.text);
		Game.Run(0.2f);
		Assert.Equal("90", Game.GM.hud.healthText.text);
	}

	[Fact]
	public void J12_First_aid_rules_full_health_no_kits_and_injury_by_scene()
	{
		Game.Play(2);
		Game.GM.Pick_FirstAid(1);
		// At full health a kit is not spent. At 80 it is, leaving none and the button disabled.
		// With no kits, health stays 80.
		Game.GM.Use_FirstAid();
		Assert.Equal(1, Game.GM.first_Aid_Count);
		Game.Motor.currentHealth = 80;
		Game.GM.Use_FirstAid();
		Assert.Equal(0, Game.GM.first_Aid_Count);
		Assert.False(Game.UI.firstAid_UI_Btn.GetComponent<Button>().interactable);
		Game.Motor.currentHealth = 80;
		Game.GM.Use_FirstAid();
		Assert.Equal(80, Game.Motor.currentHealth);

		// In scene 2, injury hides the combat buttons, ends crouching and forces walking; in scene
		// 1 it does not force walking.
		Game.Motor.crouch = true;
		Game.GM.SetInjury(true);
		Assert.True(Game.Shown("DamageEffect"));
		AssertCombatButtons(false);
		Assert.False(Game.Motor.crouch);
		Assert.True(Game.Motor.isWalkOnly);
		Assert.Equal(1, Game.Player.GetComponent<Animator>().GetFloat("injured"));

		Game.Play(1);
		Game.GM.SetInjury(true);
		Assert.False(Game.Motor.isWalkOnly);
	}

	[Fact]
	public void J13_Mines_are_picked_and_placed_ahead_of_the_player()
	{
		Game.Play();
		Game.GM.Mine_Pick(2);
		Assert.Equal("2", Game.Text(Game.UI.mineCount_UI));
		Assert.True(Game.UI.mine_Button.GetComponent<Button>().interactable);
		// Facing +x from (3, 4), the mine lands at (4.2, 0.2, 4): 1.2 ahead and 0.2 up.
		Game.Move(Game.Player, 3, 4);
		Game.Player.transform.localEulerAngles = new Vector3(0, 90, 0);
		Game.GM.Place_Mine();
		var mine = Game.Find("Mine(Clone)");
		Assert.Equal(4.2f, mine.transform.position.x, 3);
		Assert.Equal(0.2f, mine.transform.position.y, 3);
		Assert.Equal(4, mine.transform.position.z, 3);
		// The placed mine's explosion is its own child with isAirstrike off, while the prefab's
		// keeps it on.
		var explosion = mine.GetComponent<MineExplosion>().explosion;
		Assert.Same(mine.transform, explosion.transform.parent);
		Assert.False(explosion.GetComponent<vObjectDamage>().isAirstrike);
		Assert.True(Game.PS.minePrefab.GetComponent<MineExplosion>().explosion.GetComponent<vObjectDamage>().isAirstrike);
		Assert.Equal("1", Game.Text(Game.UI.mineCount_UI));
		Assert.True(Game.UI.mine_Button.GetComponent<Button>().interactable);
		// With no mines left, the third placement adds nothing, so two remain.
		Game.GM.Place_Mine();
		Assert.False(Game.UI.mine_Button.GetComponent<Button>().interactable);
		Game.GM.Place_Mine();
		Assert.Equal(2, Game.Count("Mine(Clone)"));
	}

	[Fact]
	public void J13_A_placed_mine_arms_after_3_s_beeps_and_explodes_near_a_player_or_tank()
	{
		Game.Play();
		Game.GM.Mine_Pick(1);
		Game.GM.Place_Mine();
		var mine = Game.Find("Mine(Clone)");
		var beep = Game.Get<AudioSource>("MineSound");
		// The beep starts between 2.9 and 3.1 s. Its volume is 3 minus the player's distance, so
		// it reaches zero at 3 units.
		Game.Move(Game.Player, 0, -1.3f);
		Game.Run(2.9f);
		Assert.False(beep.isPlaying);
		Game.Run(0.2f);
		Assert.True(beep.isPlaying);
		Game.Run(0.2f);
		Assert.Equal(3 - Vector3.Distance(mine.transform.position, Game.Player.transform.position), beep.volume, 3);
		// Neither the player at the origin nor a passing enemy sets it off. The player at (0, 1)
		// does, which disables the collider and stops the beep.
		Game.Move(Game.Player, 0, 0);
		Game.Run(0.2f);
		Assert.False(mine.GetComponent<MineExplosion>().explosion.activeSelf);
		var enemy = Game.Find("Enemy");
		Game.Move(enemy, 2, 1);
		Game.Move(enemy, -20, -20);
		Assert.True(beep.isPlaying);
		Game.Move(Game.Player, 0, 1);
		Game.Run(0.2f);
		Assert.True(mine.GetComponent<MineExplosion>().explosion.activeSelf);
		Assert.False(mine.GetComponent<Collider>().enabled);
		Assert.False(beep.isPlaying);

		// A mine at (100, -5) explodes within 3.3 s while the player is about 55 units away.
		Game.Play();
		Game.GM.Mine_Pick(1);
		Game.Move(Game.Player, 100, -5);
		Game.GM.Place_Mine();
		mine = Game.Find("Mine(Clone)");
		Game.Move(Game.Player, 0, -60);
		Game.Run(3.3f);
		Assert.True(mine.GetComponent<MineExplosion>().explosion.activeSelf);
	}

	[Fact]
	public void J14_Defuse_a_mine_in_the_special_attack_zone()
	{
		Game.Play();
		Game.GM.Mine_Pick(1);
		Game.GM.Place_Mine();
		// The defuse button shows near the mine, hides 5 units south and returns at the origin.
		Game.Run(0.02f);
		Assert.True(Game.Shown("DefuseButton"));
		Game.Move(Game.Player, 0, -5);
		Assert.False(Game.Shown("DefuseButton"));
		Game.Move(Game.Player, 0, 0);
		Assert.True(Game.Shown("DefuseButton"));
		Game.PS.DefuseBomb();
		Assert.False(Game.Shown("Mine(Clone)"));
	}

	/// <summary>The specialMelee part, while meleeHitting, enters the target from 1 unit south.</summary>
	static void Swing(GameObject target)
	{
		// Moving 5 south first leaves any trigger, so the next move is a fresh entry.
		var at = target.transform.position;
		Game.Move(Game.Player, at.x, at.z - 5);
		Game.Move(Game.Player, at.x, at.z - 1);
	}

	[Fact]
	public void J15_Chop_a_tree_for_wood()
	{
		Game.Play();
		Game.PS.SetMeleeHittingTrue();
		var tree = Game.Get<TreeHealth>("Tree");
		// One swing takes the tree from 8 to 7, giving a slider of 7/8. The bar hides within 5.1
		// s.
		Swing(tree.gameObject);
		Assert.Equal(7, tree.treeHealth);
		Assert.True(Game.Find("TreeHit").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(7 / 8f, Game.Get<Image>("treeHealthSlider").fillAmount);
		Game.Run(5.1f);
		Assert.False(Game.Shown("TreeHealthBar"));
		// Seven more swings fell it: wood becomes 1, drag is 10 then 0 after about a second, and
		// the root is gone between 14.9 and 15.1 s.
		for (int i = 0; i < 7; i++) Swing(tree.gameObject);
		Assert.Equal("1", Game.Text(Game.UI.woodCount_UI));
		Assert.True(Game.Find("TreeFall").GetComponent<AudioSource>().isPlaying);
		var body = Game.Find("TreeRoot").GetComponent<Rigidbody>();
		Assert.Equal(10, body.drag);
		Assert.Equal("Untagged", tree.tag);
		Assert.Equal(20, tree.gameObject.layer);
		Assert.True(Game.Shown("WoodReward"));
		Assert.False(Game.Shown("WoodHint"));
		Game.Run(1.1f);
		Assert.Equal(0, body.drag);
		Game.Run(13.8f);
		Assert.True(Game.Shown("TreeRoot"));
		Game.Run(0.2f);
		Assert.False(Game.Shown("TreeRoot"));
	}

	[Fact]
	public void J16_Mine_a_rock_for_stone()
	{
		Game.Play();
		Game.PS.SetMeleeHittingTrue();
		var rock = Game.Get<StoneMine>("Rock");
		// Health 10 drops by 1 per swing. Ten swings give one stone and reset it to 10.
		Swing(rock.gameObject);
		Assert.Equal(9, rock.stoneHealth);
		Assert.True(Game.Find("RockHit").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.9f, Game.Get<Image>("stoneHealthSlider").fillAmount);
		for (int i = 0; i < 9; i++) Swing(rock.gameObject);
		Assert.Equal("1", Game.Text(Game.UI.stoneCount_UI));
		Assert.True(Game.Shown("StoneReward"));
		Assert.False(Game.Shown("StoneHint"));
		Assert.Equal(10, rock.stoneHealth);
		Assert.Equal("0", Game.Text(Game.UI.woodCount_UI));
	}

	[Fact]
	public void J16_List_rules_match_exact_counts_only()
	{
		Game.Play();
		// Rewards need exact counts: wood 3 plus 1 is 4 and stone 1 plus 1 is 2, so both hints
		// stay.
		Game.GM.AddWood(3);
		var tree = Game.Get<TreeHealth>("Tree");
		tree.treeHealth = 1;
		tree.GetHit();
		Assert.Equal(4, Game.GM.woodCount);
		Assert.False(Game.Shown("WoodReward"));
		Assert.True(Game.Shown("WoodHint"));
		Game.GM.AddStone(1);
		var rock = Game.Get<StoneMine>("Rock");
		rock.stoneHealth = 1;
		rock.GetHit();
		Assert.False(Game.Shown("StoneReward"));
		Assert.True(Game.Shown("StoneHint"));
	}

	[Fact]
	public void J17_Build_a_tent_with_wood_and_stone()
	{
		Game.Play();
		// Reaching (20, 12) with 1 wood and 2 stones builds the tent and spends one of each.
		Game.GM.AddWood(1);
		Game.GM.AddStone(2);
		Game.Move(Game.Player, 20, 12);
		Assert.True(Game.Find("TentSite").transform.Find("Tent").gameObject.activeSelf);
		Assert.Equal("0", Game.Text(Game.UI.woodCount_UI));
		Assert.Equal("1", Game.Text(Game.UI.stoneCount_UI));
		Assert.Equal(1, Game.GM.resourcesCount);
		Assert.True(Game.Shown("TentReward"));
		Assert.False(Game.Shown("TentHint"));
		Assert.False(Game.Shown("ItemsRequired"));
	}

	[Fact]
	public void J17_A_tent_site_short_of_stones_shows_what_it_needs_until_left()
	{
		Game.Play();
		// Short of stone, nothing is built or spent, and leaving the site hides the list.
		Game.GM.AddWood(1);
		Game.Move(Game.Player, 20, 12);
		Assert.False(Game.Find("TentSite").transform.Find("Tent").gameObject.activeSelf);
		Assert.Equal("Required Woods : 1 Required Rocks : 1", Game.Text(Game.Find("itemsRequiredText")));
		Assert.Equal(1, Game.GM.woodCount);
		Assert.Equal(0, Game.GM.resourcesCount);
		Game.Move(Game.Player, 0, 0);
		Assert.False(Game.Shown("ItemsRequired"));
	}
}
