// Stand-in for the Unity engine's static services, written for this project (not Unity's code):
// time, random numbers, angles, log, input, application, saved preferences, lighting and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>The frame's step times timeScale.</summary>
		public static float deltaTime => Engine.step * timeScale;
	}

	public static class Random
	{
		static readonly System.Random numbers = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) => max > min ? numbers.Next(min, max) : min;
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);

		/// <summary>The shortest turn from current to target, in degrees from -180 to 180.</summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = (target - current) % 360f;
			return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode { K = 107 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Engine.horizontal : axisName == "Vertical" ? Engine.vertical : 0;
	}

	public static class Application
	{
		/// <summary>The URLs opened, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		static readonly byte[] blankImage = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 0, 0, 0, 0, 58, 126, 155, 85, 0, 0, 0, 10, 73, 68, 65, 84, 120, 156, 99, 96, 0, 0, 0, 2, 0, 1, 72, 175, 164, 113, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

		public static int loadedLevel => Engine.activeScene;

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}

		/// <summary>There is no renderer: writes a blank one-pixel PNG under that name.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			System.IO.File.WriteAllBytes(filename, blankImage);
			Debug.Log("Screenshot " + filename);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.grey;
	}

	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
