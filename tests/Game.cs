// The tests' one helper: loads a fresh scene as the example builds it and runs seconds of frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	static Game() { Scenes.Register(); }

	/// <summary>Loads the scene and runs its first frame; fresh clears PlayerPrefs and the stand-ins' records.</summary>
	public static void Load(int buildIndex, bool fresh = true)
	{
		if (fresh)
		{
			PlayerPrefs.DeleteAll();
			AlternateAdCall.requests.Clear();
			Application.openedURLs.Clear();
			Time.timeScale = 1;
			Engine.SetAxes(0, 0);
		}
		Engine.Load(buildIndex);
		Engine.Step();
	}

	/// <summary>Level 1 with time running, as after the level's start.</summary>
	public static void Play(int buildIndex = 1)
	{
		Load(buildIndex);
		Time.timeScale = 1;
	}

	public static void Run(float seconds) => Engine.Run(seconds);

	/// <summary>Puts the object there and runs one frame, so that the physics step sees it.</summary>
	public static void Move(GameObject target, float x, float z, float y = 0)
	{
		target.transform.position = new Vector3(x, y, z);
		Engine.Step();
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static bool Shown(string name) => GameObject.Find(name) != null;
	public static GameManager GM => Get<GameManager>("GameManager");
	public static UIController UI => Get<UIController>("UIController");
	public static GameObject Player => GM.player;
	public static PlayerScript PS => GM.player.GetComponent<PlayerScript>();
	public static Invector.CharacterController.vTopDownController Motor => GM.player.GetComponent<Invector.CharacterController.vTopDownController>();
	public static string Text(GameObject label) => label.GetComponent<Text>().text;
	public static int Toggles(GameObject tweened) => tweened.GetComponent<EasyTween>().toggleCount;
	public static int Count(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);

	/// <summary>What the action printed through Debug.</summary>
	public static string Log(Action action)
	{
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}
}
