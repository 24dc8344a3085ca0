/*
 * Lets the player build a tent at this trigger by spending wood and stone held by the scene's
 * GameManager. After a build it turns other objects on or off, depending on how many resources
 * have been built so far. Start looks up objects named UIController and GameManager, so both must
 * exist before any trigger fires. Entering without enough materials shows a panel with the
 * requirement, and leaving the trigger hides it again.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;

public class ResourcesCreator : MonoBehaviour
{
    public bool stopTime;
    public List<string> activatorTags;
    public GameObject[] enableObjects;
    /// <summary>
    /// Runs alongside enableObjects: entry i decides when enableObjects[i] turns on, and
    /// numberOfResources[i] gives the count for NumberOfResourceCreate. Both arrays must be at
    /// least as long as enableObjects.
    /// </summary>
    public ResourcesCreator.EnableAfter[] enableAfter;
    public int[] numberOfResources;
    public GameObject[] disableObjects;
    /// <summary>
    /// Runs alongside disableObjects in the same way, with numberOfResources2 as its count array.
    /// </summary>
    public ResourcesCreator.DisableAfter[] disableAfter;
    public int[] numberOfResources2;
    public UIController uicontroller;
    public GameManager gm;
    public bool isTent;
    public int requiredWood;
    public int requiredStones;
    public GameObject tentObject;
    public GameObject itemsRequiredUI;
    public enum DisableAfter
    {
        RequiredResources = -1,
        ThisResourceCreate,
        NumberOfResourceCreate
    }
    public enum EnableAfter
    {
        RequiredResources = -1,
        ThisResourceCreate,
        NumberOfResourceCreate
    }
    void Start()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag) && isTent)
        {
             if(gm.woodCount >= requiredWood && gm.stoneCount >= requiredStones)
            {
                tentObject.SetActive(true);
                gm.RemoveWood(requiredWood);
                gm.RemoveStone(requiredStones);
                // The checks below read resourcesCount after this call, so they see a count that
                // includes this tent.
                gm.AddResource(1);
                for (int i = 0; i < enableObjects.Length; i++)
                {
                    if (enableAfter[i] == ResourcesCreator.EnableAfter.RequiredResources)
                    {
                        // The test is equality, not at-least, so the object switches only on the
                        // build that makes the count exactly resourcesRequired. For example, with
                        // a target of 3, only the third build turns it on.
                        if (gm.resourcesCount == gm.resourcesRequired)
                        {
                            enableObjects[i].SetActive(true);
                        }
                    }
                    else if (enableAfter[i] == ResourcesCreator.EnableAfter.NumberOfResourceCreate)
                    {
                        // In the same way, a numberOfResources[i] of 2 takes effect only on the
                        // build that makes the count 2.
                        if (gm.resourcesCount == numberOfResources[i])
                        {
                            enableObjects[i].SetActive(true);
                        }
                    }
                    else if (enableAfter[i] == ResourcesCreator.EnableAfter.ThisResourceCreate)
                    {
                        enableObjects[i].SetActive(true);
                    }
                }
                for (int i = 0; i < disableObjects.Length; i++)
                {
                    if (disableAfter[i] == ResourcesCreator.DisableAfter.RequiredResources)
                    {
                        if (gm.resourcesCount == gm.resourcesRequired)
                        {
                            disableObjects[i].SetActive(false);
                        }
                    }
                    else if (disableAfter[i] == ResourcesCreator.DisableAfter.NumberOfResourceCreate)
                    {
                        if (gm.resourcesCount == numberOfResources2[i])
                        {
                            disableObjects[i].SetActive(false);
                        }
                    }
                    else if (disableAfter[i] == ResourcesCreator.DisableAfter.ThisResourceCreate)
                    {
                        disableObjects[i].SetActive(false);
                    }
                }
            }
            else
            {
                itemsRequiredUI.SetActive(true);
                // The text goes to a child named itemsRequiredText that holds a Text component.
                // For 4 wood and 2 stones it reads Required Woods : 4 Required Rocks : 2.
                itemsRequiredUI.transform.FindChild("itemsRequiredText").GetComponent<Text>().text = "Required Woods : "+requiredWood+" Required Rocks : "+requiredStones;
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag) && isTent)
        {
            itemsRequiredUI.SetActive(false);
        }
        if (activatorTags.Contains(col.gameObject.tag))
        {
        }
    }
}
