/*
 * Counts hits on a stone and, once its health runs out, may add one stone to GameManager, then
 * toggles the configured objects against the stone count. Each hit also restarts the UIController
 * health display. Health is then reset to 10, so the same stone can be mined again.
 */
using UnityEngine;

public class StoneMine : MonoBehaviour {

    /// <summary>
    /// RequiredStones (-1) compares against gm.stoneRequired, NumberOfStones compares against the
    /// same index of numberOfStones, and ThisStoneChopped acts without any check.
    /// </summary>
    public enum EnableAfter
    {
        RequiredStones= -1,
        ThisStoneChopped,
        NumberOfStones
    }

    public enum DisableAfter
    {
        RequiredStones= -1,
        ThisStoneChopped,
        NumberOfStones
    }

    /// <summary>
    /// enableObject, enableAfter and numberOfStones are parallel arrays read at the same index, so
    /// enableAfter must be at least as long as enableObject.
    /// </summary>
    public GameObject[] enableObject;
    public EnableAfter[] enableAfter;
    public int[] numberOfStones;

    public GameObject[] disableobject;
    public DisableAfter[] disableAfter;
    public int[] numberOfStones1;

    public float stoneHealth;
    public bool isIncrementStone;

    public GameObject audioManager;

    private GameManager gm;
    private UIController uicontroller;

    Rigidbody body;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }

    public void GetHit()
    {
        // Stopping the coroutine by name before starting it again cancels the earlier 5-second
        // display, so rapid hits keep the panel up instead of an old timer hiding it.
        uicontroller.StopCoroutine("ShowStoneHealth");
        stoneHealth -= 1;
        audioManager.transform.FindChild("RockHit").GetComponent<AudioSource>().Play();
        uicontroller.StartCoroutine("ShowStoneHealth", stoneHealth);
        if (stoneHealth <= 0)
        {
            if (isIncrementStone)
            {
                gm.AddStone(1);
            }

            for (int i = 0; i < enableObject.Length; i++)
            {
                if (enableAfter[i] == EnableAfter.RequiredStones)
                {
                    if (gm.stoneCount == gm.stoneRequired)
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else
                if (enableAfter[i] == EnableAfter.NumberOfStones)
                {
                    // The test is equality, not at-least, so the object toggles only when the
                    // count is exactly this value at the moment this stone breaks.
                    if (gm.stoneCount == numberOfStones[i])
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else
                if (enableAfter[i] == EnableAfter.ThisStoneChopped)
                {
                    enableObject[i].SetActive(true);
                }
            }

            for (int i = 0; i < disableobject.Length; i++)
            {
                if (disableAfter[i] == DisableAfter.RequiredStones)
                {
                    if (gm.stoneCount == gm.stoneRequired)
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else
                if (disableAfter[i] == DisableAfter.NumberOfStones)
                {
                    // Uses numberOfStones1, the array that runs in parallel with disableobject,
                    // not numberOfStones.
                    if (gm.stoneCount == numberOfStones1[i])
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else
                if (disableAfter[i] == DisableAfter.ThisStoneChopped)
                {
                    disableobject[i].SetActive(false);
                }
            }

            stoneHealth = 10f;
        }
    }

}
