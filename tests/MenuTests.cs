/*
 * Drives the main menu: the splash, level unlocks, quality, panel swaps, loading and links. Menu
 * looks the controller up on each use, so it stays valid after a reload. The unlock and quality
 * tests rely on Game.Load with fresh false, which keeps PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static MainMenuController Menu => Game.Get<MainMenuController>("MainMenuController");

	[Fact]
	public void J1_Splash_fades_hides_the_disclaimer_and_shows_the_main_menu()
	{
		Game.Load(0);
		var fade = Game.Find("SplashFade");
		// The fade toggles at start, at about 7.4 s and 8.4 s, and at 12.4 s. The disclaimer shows
		// only between 7.4 and 8.4 s. The menu replaces the splash by 14.4 s.
		Assert.Equal(1, Game.Toggles(fade));
		Game.Run(6.9f);
		Assert.Equal(1, Game.Toggles(fade));
		Game.Run(0.5f);
		Assert.Equal(2, Game.Toggles(fade));
		Assert.True(Game.Shown("Disclaimer"));
		Game.Run(1);
		Assert.Equal(3, Game.Toggles(fade));
		Assert.False(Game.Shown("Disclaimer"));
		Game.Run(4);
		Assert.Equal(4, Game.Toggles(fade));
		Game.Run(1);
		Assert.False(Game.Shown("MainMenu"));
		Assert.True(Game.Shown("Splash"));
		Game.Run(1);
		Assert.True(Game.Shown("MainMenu"));
		Assert.False(Game.Shown("Splash"));
	}

	[Fact]
	public void J2_Menu_start_requests_an_ad_unlocks_stored_levels_and_marks_the_quality()
	{
		Game.Load(0);
		// Fresh prefs unlock one level and mark high quality.
		Assert.Equal(new[] { "MainMenu" }, AlternateAdCall.requests);
		Assert.Equal(new[] { true, false, false }, Menu.allLevels.Take(3).Select(b => b.GetComponent<Button>().interactable));
		Assert.False(Menu.highQ.interactable);
		Assert.True(Menu.lowQ.interactable);

		// With LevelsUnlocked 3, three levels unlock and Graphics 0 marks low quality. Loading the
		// menu also restarts time.
		Time.timeScale = 0;
		PlayerPrefs.SetInt("LevelsUnlocked", 3);
		PlayerPrefs.SetInt("Graphics", 0);
		Game.Load(0, false);
		Assert.Equal(new[] { true, true, true, false }, Menu.allLevels.Take(4).Select(b => b.GetComponent<Button>().interactable));
		Assert.False(Menu.lowQ.interactable);
		Assert.True(Menu.highQ.interactable);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J3_Level_selection_swaps_panels_one_second_after_Play_and_Back()
	{
		Game.Load(0);
		// Waiting 14.5 s passes the splash. Play sounds, requests an ad and swaps panels after 1
		// s.
		Game.Run(14.5f);
		var sound = Game.Find("MainMenuController").GetComponent<AudioSource>();
		Menu.PlayButton();
		Assert.Equal(Menu.Button_Sound, sound.played.Last());
		Assert.Contains("LevelSelection", AlternateAdCall.requests);
		Game.Run(0.9f);
		Assert.False(Game.Shown("LevelSelection"));
		Game.Run(0.2f);
		Assert.True(Game.Shown("LevelSelection"));
		Assert.False(Game.Shown("MainMenu"));

		Menu.BackToMM();
		Game.Run(1.1f);
		Assert.True(Game.Shown("MainMenu"));
		Assert.False(Game.Shown("LevelSelection"));

		// Both coroutines fail to start, so the panels stay as they were. Each of the four menu
		// calls made so far adds one sound, for four in all.
		string log = Game.Log(() => { Menu.MapType(1); Menu.BackToMS(); Game.Run(1.1f); });
		Assert.Contains("Coroutine 'MSToLS' couldn't be started!", log);
		Assert.Contains("Coroutine 'LSToMS' couldn't be started!", log);
		Assert.Equal(4, sound.played.Count);
		Assert.True(Game.Shown("MainMenu"));
		Assert.False(Game.Shown("LevelSelection"));
	}

	[Fact]
	public void J4_Settings_store_the_graphics_quality_that_sets_a_level_light_shadows()
	{
		Game.Load(0);
		Menu.Settings();
		Assert.True(Game.Shown("SettingsPanel"));
		// Low quality gives no shadows. High gives soft shadows in scene 1 and hard ones in scene
		// 10.
		Menu.LowQ();
		Assert.Equal(0, PlayerPrefs.GetInt("Graphics"));
		Assert.False(Menu.lowQ.interactable);
		Assert.True(Menu.highQ.interactable);
		Game.Load(1, false);
		Assert.Equal(LightShadows.None, Game.Get<Light>("DirectionalLight").shadows);

		Game.Load(0, false);
		Menu.HighQ();
		Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
		Game.Load(1, false);
		Assert.Equal(LightShadows.Soft, Game.Get<Light>("DirectionalLight").shadows);
		Game.Load(10, false);
		Assert.Equal(LightShadows.Hard, Game.Get<Light>("DirectionalLight").shadows);
	}

	[Fact]
	public void J5_Load_a_level_shows_the_loading_canvas_and_hints_then_the_level()
	{
		Game.Load(0);
		// Loading shows after 1 s and hints advance every 3 s. Scene 3 opens between 15.9 and 16.1
		// s.
		Menu.LoadLevel(3);
		Game.Run(0.9f);
		Assert.False(Game.Shown("Loading"));
		Game.Run(0.2f);
		Assert.True(Game.Shown("Loading"));
		var hints = Game.Get<hintLoading>("hints");
		Game.Run(3);
		Assert.Equal(hints.hints[1], Game.Text(Game.Find("HintText")));
		Game.Run(3);
		Assert.Equal(hints.hints[2], Game.Text(Game.Find("HintText")));
		Game.Run(8.8f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Game.Run(0.2f);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void J6_Links_open_their_URLs_with_the_button_sound()
	{
		Game.Load(0);
		// Each of the four calls plays the button sound, and three URLs are recorded in order.
		Menu.More();
		Menu.Rate();
		Menu.PrivacyPolicy();
		Menu.VegasMafia();
		Assert.Equal(new[] {
			"https://play.google.com/store/apps/dev?id=0000000000000000000",
			"https://play.google.com/store/apps/details?id=com.example.survivalgame",
			"http://studio.example/privacy.html" }, Application.openedURLs);
		Assert.Equal(4, Game.Find("MainMenuController").GetComponent<AudioSource>().played.Count(c => c == Menu.Button_Sound));
	}
}
