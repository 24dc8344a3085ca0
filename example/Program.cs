// The start: registers the scenes, loads the menu (scene 0) and runs frames as the engine would, with
// what a player does arriving as the engine delivers it: the splash into the main menu, Play, level
// 1, the level's start. It prints a line at each step and ends by itself.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	static bool Shown(string name) => GameObject.Find(name) != null;

	static string Text(GameObject label) => label.GetComponent<Text>().text;

	static void Say(string step) =>
		Console.WriteLine("[scene " + SceneManager.GetActiveScene().buildIndex + "] " + step);

	public static void Main()
	{
		Scenes.Register();
		Engine.Load(0);
		Engine.Step();
		Say("splash shown: " + Shown("Splash") + ", disclaimer shown: " + Shown("Disclaimer") + ", main menu shown: " + Shown("MainMenu"));
		Engine.Run(14.1f);
		Say("after the splash: main menu shown: " + Shown("MainMenu") + ", splash shown: " + Shown("Splash"));

		var menu = GameObject.Find("MainMenuController").GetComponent<MainMenuController>();
		menu.PlayButton();
		Engine.Run(1.1f);
		Say("Play pressed: level selection shown: " + Shown("LevelSelection") + ", main menu shown: " + Shown("MainMenu"));

		menu.LoadLevel(1);
		Engine.Run(1.1f);
		Say("level 1 pressed: loading canvas shown: " + Shown("Loading"));
		Engine.Run(15f);

		var ui = GameObject.Find("UIController").GetComponent<UIController>();
		Say("level loaded: time scale " + Time.timeScale + ", level title shown: " + Shown("LevelTitle"));
		ui.ResumeGame();
		Engine.Run(10.1f);
		var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		Say("level started: time scale " + Time.timeScale + ", level title shown: " + Shown("LevelTitle") + ", tutorial intro shown: " + Shown("TutorialIntroPanel"));
		Say("wood " + Text(gm.uicontroller.woodCount_UI) + ", stone " + Text(gm.uicontroller.stoneCount_UI) + ", food " + Text(gm.uicontroller.foodCount_UI)
			+ ", people " + Text(gm.uicontroller.people_text_UI) + ", health " + gm.hud.healthText.text);
	}
}
