// Stand-in for Unity's Standard Assets third-person AI character, written for this project from the
// game's calls (not the asset's code).
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	/// <summary>Steers its NavMeshAgent to the target each frame.</summary>
	public class AICharacterControl : MonoBehaviour
	{
		public Transform target;

		void Update()
		{
			if (target) GetComponent<NavMeshAgent>().SetDestination(target.position);
		}

		public void SetTarget(Transform target)
		{
			this.target = target;
		}
	}

	/// <summary>The character body that a takedown removes.</summary>
	public class ThirdPersonCharacter : MonoBehaviour
	{
	}
}
