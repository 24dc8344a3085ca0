// Stand-in for the Unity engine's UI, navigation and scene modules, written for this project (not
// Unity's code).
using System;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
	}
}

namespace UnityEngine.AI
{
	/// <summary>No navigation mesh: the agent moves straight toward its destination at its speed until inside stoppingDistance, turning about the vertical axis to face where it moves.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		bool hasPath;
		Vector3 destination;

		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		void Update()
		{
			float left = remainingDistance;
			if (left <= stoppingDistance) return;
			Vector3 step = (destination - transform.position) * (Math.Min(speed * Time.deltaTime, left) / left);
			transform.position += step;
			transform.LookAt(transform.position + new Vector3(step.x, 0, step.z));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>At the end of the frame the scene's objects go and the scene at that index is built.</summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
	}
}
