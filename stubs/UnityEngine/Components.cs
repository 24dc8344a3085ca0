// Stand-in for the Unity engine's built-in components, written for this project (not Unity's
// code): no renderer and no sound device, so they keep their settings and record what played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour { }
	public class AudioListener : Behaviour { }
	public class LineRenderer : Component { }
	public class SpriteRenderer : Component { }

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	/// <summary>A placeholder clip: there is no sound data.</summary>
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		float level = 1;
		/// <summary>What played, in order: the clip for PlayOneShot, null for Play.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public bool isPlaying { get; private set; }
		/// <summary>Clamped to 0..1, as in the engine.</summary>
		public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
		public void Play() { isPlaying = true; played.Add(null); }
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	/// <summary>Keeps parameter values and the current state; there is no state machine.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		string state = string.Empty;
		public bool applyRootMotion = true;

		public void SetFloat(string name, float value) => values[name] = value;
		public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
		public void SetTrigger(string name) => values[name] = 1;
		public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0;
		public bool GetBool(string name) => GetFloat(name) != 0;
		public void Play(string stateName) => state = stateName;
		public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) => name == state;
	}
}
