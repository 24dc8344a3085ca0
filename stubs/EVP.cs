// Stand-in for the vehicle physics asset's camera controller, written for this project from the
// game's calls (not the asset's code).
using UnityEngine;

namespace EVP
{
	/// <summary>The camera follows its target from behind and above.</summary>
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;

		void LateUpdate()
		{
			if (!target) return;
			transform.position = target.position + new Vector3(0, 3, -6);
			transform.LookAt(target);
		}
	}
}
