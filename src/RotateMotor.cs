/*
 * Spins this object about its local y axis at speed degrees per second.
 */
using UnityEngine;

public class RotateMotor : MonoBehaviour
{
    public float speed;
    void Update()
    {
        transform.Rotate(0.0f, speed * Time.deltaTime, 0.0f);
    }
}
