/*
 * Acts on any collider whose object name contains Cousin when it enters this trigger. If
 * changeRotation is set, it snaps the object's local rotation to (x, y, z) and makes its Rigidbody
 * kinematic. If isNPCAlone is set, it clears the levelFailIfKilled flag on the object's NPCScript.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    public bool isNPCAlone;
    public bool changeRotation;

    void Start()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("Cousin"))
        {
            if (changeRotation)
            {
                col.gameObject.transform.localEulerAngles = new Vector3(x, y, z);
                col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            if (isNPCAlone)
            {
                col.gameObject.GetComponent<NPCScript>().levelFailIfKilled = false;
            }
        }
    }
}
