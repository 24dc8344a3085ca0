/*
 * Counts hits on a tree. When health reaches zero, it may add wood, plays the fall sound and gives
 * the parent a heavily damped Rigidbody. It then toggles the configured objects against the wood
 * count. ReleaseEnergy removes the damping after 1 second, and DisableTree hides the parent after
 * 15 seconds. The tree is untagged and moved to layer 20 at the same moment.
 */
using UnityEngine;

public class TreeHealth : MonoBehaviour
{

    /// <summary>
    /// RequiredTreesChopped (-1) compares gm.woodCount with gm.woodRequired, NumberOfTreesChopped
    /// compares it with the same index of numberOfTrees, and ThisTreeChopped acts without any
    /// check.
    /// </summary>
    public enum EnableAfter
    {
        RequiredTreesChopped= -1,
        ThisTreeChopped,
        NumberOfTreesChopped
    }

    public enum DisableAfter
    {
        RequiredTreesChopped= -1,
        ThisTreeChopped,
        NumberOfTreesChopped
    }

    /// <summary>
    /// These are parallel arrays read at the same index, and disableobject pairs with disableAfter
    /// and numberOfTrees1 in the same way.
    /// </summary>
    public GameObject[] enableObject;
    public EnableAfter[] enableAfter;
    public int[] numberOfTrees;

    public GameObject[] disableobject;
    public DisableAfter[] disableAfter;
    public int[] numberOfTrees1;

    public float treeHealth;
    public bool isIncrementWood;

    public GameObject audioManager;

    private GameManager gm;
    private UIController uicontroller;

    Rigidbody body;

    // Use this for initialization
    void Start()
    {
        gm= GameObject.Find("GameManager").GetComponent<GameManager>();
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }

    public void GetHit(){
        // Stopping by name before restarting cancels the previous 5-second display, so repeated
        // hits keep the health panel visible.
        uicontroller.StopCoroutine("ShowTreeHealth");
        treeHealth -= 1;
        audioManager.transform.FindChild("TreeHit").GetComponent<AudioSource>().Play();
        uicontroller.StartCoroutine("ShowTreeHealth", treeHealth);
        if (treeHealth <= 0)
        {
            if (isIncrementWood)
            {
                gm.AddWood(1);
            }

            audioManager.transform.FindChild("TreeFall").GetComponent<AudioSource>().Play();
            body = transform.parent.gameObject.AddComponent<Rigidbody>();
            // A drag of 10 on both movement and rotation slows the start of the fall.
            body.drag = 10f;
            body.angularDrag = 10f;

            Invoke("ReleaseEnergy", 1f);
            transform.tag = "Untagged";
            gameObject.layer = 20;

            for (int i = 0; i < enableObject.Length; i++)
            {
                if (enableAfter[i] == EnableAfter.RequiredTreesChopped)
                {
                    if (gm.woodCount == gm.woodRequired)
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else
                if (enableAfter[i] == EnableAfter.NumberOfTreesChopped)
                {
                    // The test is exact equality, so the object toggles only if woodCount equals
                    // this value at the moment this tree falls.
                    if (gm.woodCount == numberOfTrees[i])
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else
                if (enableAfter[i] == EnableAfter.ThisTreeChopped)
                {
                    enableObject[i].SetActive(true);
                }
            }

            for(int i=0;i< disableobject.Length; i++)
            {
                if (disableAfter[i] == DisableAfter.RequiredTreesChopped)
                {
                    if (gm.woodCount == gm.woodRequired)
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else
                if (disableAfter[i] == DisableAfter.NumberOfTreesChopped)
                {
                    if (gm.woodCount == numberOfTrees1[i])
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else
                if (disableAfter[i] == DisableAfter.ThisTreeChopped)
                {
                    disableobject[i].SetActive(false);
                }

            }
            // The whole parent, not just this object, is hidden 15 seconds later, which leaves
            // time for the fall to play out.
            Invoke("DisableTree", 15f);
        }
    }

    public void DisableTree()
    {
        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// body is assigned only once health reaches zero, and this runs 1 second after that.
    /// </summary>
    public void ReleaseEnergy()
    {
        body.drag = 0f;
        body.angularDrag = 0; 
    }
}
