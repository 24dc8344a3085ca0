/*
 * Covers the level flow: the paused start, pause and resume, completion, failure, and scene
 * changes. Each step is timed with Game.Run against the delays involved. AssertCompleted and
 * AssertFailed take a flag, so one helper proves nothing happened just before a delay and
 * everything happened just after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
	[Fact]
	public void J7_Level_start_pauses_shows_the_title_and_runs_the_intro_while_paused()
	{
		// Load leaves time stopped, yet the title and intro still advance.
		Game.Load(1);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Game.Shown("LevelTitle"));
		// The title toggles between 4.9 and 5.1 s and is gone by 6.1 s. The intro and fade panels
		// toggle by 10.1 s.
		Game.Run(4.9f);
		Assert.Equal(1, Game.Toggles(Game.UI.levelTitle));
		Game.Run(0.2f);
		Assert.Equal(2, Game.Toggles(Game.UI.levelTitle));
		Game.Run(1);
		Assert.False(Game.Shown("LevelTitle"));
		Assert.Equal(0, Game.Toggles(Game.UI.Tutorial_Intro_Panel));
		Game.Run(4);
		Assert.Equal(1, Game.Toggles(Game.UI.Tutorial_Intro_Panel));
		Assert.Equal(1, Game.Toggles(Game.UI.FadePanel));
	}

	[Fact]
	public void J8_Pause_and_resume()
	{
		Game.Play();
		Game.GM.car_Cam.SetActive(true);
		// Pause stops time, hides the controls, mutes the car listener and requests a Pause ad.
		// Resume restores them.
		Game.UI.PauseGame();
		Assert.False(Game.Shown("Controls"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Game.GM.car_Cam.GetComponent<AudioListener>().enabled);
		Assert.Equal(1, Game.Toggles(Game.UI.PausePanel));
		Assert.Equal(new[] { "Pause" }, AlternateAdCall.requests);
		Game.UI.ResumeGame();
		Assert.True(Game.Shown("Controls"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.GM.car_Cam.GetComponent<AudioListener>().enabled);
		Assert.Equal(2, Game.Toggles(Game.UI.PausePanel));
	}

	static void AssertCompleted(bool completed)
	{
		// Completion freezes the motor's own timeScale, not Time.timeScale.
		Assert.Equal(completed ? 0 : 1, Game.Motor.timeScale);
		Assert.Equal(!completed, Game.Shown("InGameUI"));
		Assert.Equal(completed ? 1 : 0, Game.Toggles(Game.UI.LevelCompletePanel));
		Assert.Equal(completed ? 1 : 0, Game.Get<UnityAdsVideo>("UnityAds").videoRequests);
	}

	[Fact]
	public void J9_Level_complete_after_every_enemy_is_killed()
	{
		Game.Play(3);
		// Two kills of two complete the level 2 s later, and scene 3 stores an unlock of 4.
		Game.GM.levelEnemies = 2;
		Game.GM.EnemyKilled();
		Game.GM.EnemyKilled();
		Assert.Equal("2 / 2", Game.Text(Game.UI.people_text_UI));
		Game.Run(1.9f);
		AssertCompleted(false);
		Game.Run(0.2f);
		AssertCompleted(true);
		Assert.Equal(4, PlayerPrefs.GetInt("LevelsUnlocked"));
	}

	[Fact]
	public void J9_Completion_rules_unlocking_mines_in_scene_5_and_direct()
	{
		Game.Play(3);
		PlayerPrefs.SetInt("LevelsUnlocked", 6);
		// The completion waits the given 3 seconds and leaves the higher stored unlock of 6 as it
		// was.
		Game.GM.LevelComplete_Direct(3);
		Game.Run(2.9f);
		AssertCompleted(false);
		Game.Run(0.2f);
		AssertCompleted(true);
		Assert.Equal(6, PlayerPrefs.GetInt("LevelsUnlocked"));

		Game.Play(3);
		Game.UI.vehicleControls.SetActive(true);
		// With the player inactive, completion stops Time.timeScale and hides the vehicle
		// controls. Scene 8 leaves the unlock at 0.
		Game.Player.SetActive(false);
		Game.GM.LevelComplete_Direct(0);
		Game.Run(0.1f);
		Assert.Equal(1, Game.Toggles(Game.UI.LevelCompletePanel));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Game.UI.vehicleControls.activeSelf);

		Game.Play(8);
		Game.GM.LevelComplete_Direct(0);
		Game.Run(0.1f);
		AssertCompleted(true);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelsUnlocked"));

		Game.Play(5);
		// In scene 5, picking 11 mines does not complete. Placing one and picking 0 completes a
		// second later.
		Game.GM.Mine_Pick(11);
		Game.Run(1.1f);
		AssertCompleted(false);
		Game.GM.Place_Mine();
		Game.GM.Mine_Pick(0);
		Game.Run(0.9f);
		AssertCompleted(false);
		Game.Run(0.2f);
		AssertCompleted(true);

		Game.Play(5);
		// With allKilledComplete cleared, killing the only enemy after picking 10 mines does not
		// complete the level.
		Game.GM.allKilledComplete = false;
		Game.GM.Mine_Pick(10);
		Game.GM.levelEnemies = 1;
		Game.GM.EnemyKilled();
		Game.Run(2.1f);
		AssertCompleted(false);
	}

	static void AssertFailed(bool failed)
	{
		Assert.Equal(failed ? 1 : 0, Game.Toggles(Game.UI.LevelFailedPanel));
		Assert.Equal(failed ? 1 : 0, Game.Get<UnityAdsVideo>("UnityAds").videoRequests);
		Assert.Equal(!failed, Game.Shown("InGameUI"));
	}

	[Fact]
	public void J10_Hitting_a_level_fail_NPC_fails_the_level_a_second_later()
	{
		Game.Play();
		// A captive hit fails the level 1 s later. Only the motor's time stops while the player is
		// active.
		Game.Get<NPCScript>("Captive").GetHit(10);
		Game.Run(0.9f);
		AssertFailed(false);
		Game.Run(0.2f);
		AssertFailed(true);
		Assert.Equal(0, Game.Motor.timeScale);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J10_Failing_without_an_active_player_stops_time_and_hides_vehicle_controls_and_other_animals_do_not_fail()
	{
		Game.Play();
		// Hurting the deer does not fail the level.
		Game.Get<AnimalScript>("Deer").GetHit(10);
		Game.Run(1.1f);
		AssertFailed(false);

		Game.UI.vehicleControls.SetActive(true);
		// With the player inactive, the captive's failure stops Time.timeScale and hides the
		// vehicle controls.
		Game.Player.SetActive(false);
		Game.Get<NPCScript>("Captive").GetHit(10);
		Game.Run(1.1f);
		AssertFailed(true);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Game.UI.vehicleControls.activeSelf);
	}

	[Fact]
	public void J11_Level_to_level_next_restart_and_main_menu()
	{
		Game.Load(1);
		// From scene 1, the next level loads after 11 s; from scene 8, the menu loads after 9 s.
		Game.UI.LoadNextLevel();
		Game.Run(10.9f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Game.Run(0.2f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

		Game.Load(8);
		Game.UI.LoadNextLevel();
		Game.Run(8.9f);
		Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
		Game.Run(0.2f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		Game.Load(4);
		var before = Game.GM;
		// Restart reloads scene 4, and Unity's == null shows the old GameManager was destroyed.
		Game.UI.Restart();
		Game.Run(0.02f);
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.True(before == null);
		Assert.NotNull(Game.GM);
		Game.UI.GoToMainMenu();
		Game.Run(0.02f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}
}
