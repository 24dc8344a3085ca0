/*
 * Walks a NavMesh agent through the waypoint array by pointing AICharacterControl at one waypoint
 * at a time. It moves on once the agent's remaining distance falls to its stopping distance. In
 * looping mode the index wraps to 0 after the last waypoint. Otherwise the last arrival clears the
 * target, disables this script and makes the Rigidbody kinematic, while allowStop sends the agent
 * to stopWaypoint instead. The triggerHit flag, cleared by a 2-second coroutine, keeps one arrival
 * from counting on several physics steps.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class RunCirclesNavMesh : MonoBehaviour
{
    public bool destroy;
    public float speed;
    public bool allowStop;
    public GameObject[] waypoint;
    public int previousWaypoint = 0;
    public int currentWaypoint = 0;
    public int stopWaypoint;
    public bool triggerHit;
    public NavMeshAgent nma;
    public AICharacterControl aicc;
    [HideInInspector]
    public float nmaStoppingDistance;
    public bool repeatWaypoints = true;

    void Start()
    {
        // Start clears destroy, so a value set in the inspector is lost and only a later change to
        // true has any effect.
        destroy = false;
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        aicc.target = waypoint[currentWaypoint].transform;
    }
    public void isStop(bool allow)
    {
        allowStop = allow;
    }
    public void SetStopPoint(int no)
    {
        stopWaypoint = no;
    }
    void OnEnable()
    {
        previousWaypoint = 0;
        currentWaypoint = 0;
        nma.speed = speed;
        // OnEnable runs before Start and again on every re-enable. It saves the agent's stopping
        // distance and replaces it with 1.
        nmaStoppingDistance = nma.stoppingDistance;
        nma.stoppingDistance = 1f;
        aicc.target = waypoint[currentWaypoint].transform;
    }
    void FixedUpdate()
    {
        if (nma.remainingDistance <= nma.stoppingDistance)
        {
            if (repeatWaypoints)
            {
                if (!triggerHit)
                {
                    triggerHit = true;
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        previousWaypoint = currentWaypoint;
                        currentWaypoint++;
                    }
                    else
                    {
                        if (destroy)
                        {
                            // Destroy waits until the end of the frame, so the wrap to waypoint 0
                            // below still runs. For example, with 4 waypoints, arriving at index 3
                            // sets previous to 3 and current to 0.
                            Destroy(this.gameObject);
                        }
                        previousWaypoint = waypoint.Length - 1;
                        currentWaypoint = 0;
                    }
                    aicc.target = waypoint[currentWaypoint].transform;
                    StartCoroutine(ResetTriggerHit());
                }
            }
            else
            {
                if (!triggerHit)
                {
                    triggerHit = true;
                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        if (!allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            currentWaypoint++;
                            aicc.target = waypoint[currentWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                        }
                        else if (allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            // currentWaypoint does not advance here; the agent heads for
                            // stopWaypoint and this script stops updating. Disabling a component
                            // does not stop its coroutines, so triggerHit still resets after 2 s.
                            aicc.target = waypoint[stopWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                            this.enabled = false;
                        }
                    }
                    else
                    {
                        if (destroy)
                        {
                            Destroy(this.gameObject);
                        }
                        aicc.target = null;
                        StartCoroutine(ResetTriggerHit());
                        this.enabled = false;
                        GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
            }
        }
    }
    private IEnumerator ResetTriggerHit()
    {
        yield return new WaitForSeconds(2);
        triggerHit = false;
    }
}
