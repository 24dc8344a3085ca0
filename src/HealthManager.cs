using UnityEngine;

/// <summary>
/// Attached to a character to store its health.
/// </summary>
public class HealthManager : MonoBehaviour {

	public int health;
}
