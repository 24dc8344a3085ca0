using UnityEngine;

/// <summary>
/// Keeps the minimap camera over MiniMapTarget on x and z.
/// </summary>
public class miniCameraScript : MonoBehaviour {

	public Transform MiniMapTarget;

	void LateUpdate () {
		transform.position = new Vector3 (MiniMapTarget.position.x, transform.position.y, MiniMapTarget.position.z);
	}
}
