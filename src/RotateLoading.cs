/*
 * Spins this object about its local z axis by speed/75 degrees every rendered frame.
 */
using UnityEngine;

public class RotateLoading : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        transform.Rotate(0f, 0f, speed/75);
    }
}
