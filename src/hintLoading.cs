/*
 * Shows one hint every 3 seconds by restarting its own coroutine, either stepping through in order
 * or picking one at random.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour {

	public string[] hints;
	public GameObject hint_text;
	public int hintsIndex;
    public bool isLinear;
	// Use this for initialization
	void Start () {
		
	}

    public IEnumerator ShowHints()
    {
        if (isLinear)
        {
            hintsIndex++;
        }
        else
        {
            hintsIndex = Random.Range(0, hints.Length);
        }
        // Uses real-time waits while paused, because a scaled wait would never finish at timeScale
        // 0.
        if (Time.timeScale == 0)
        {
            yield return new WaitForSecondsRealtime(3f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
        }
        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }else
        {
            // Set to -1 so that the next linear step lands on index 0.
            hintsIndex = -1;
        }
        StartCoroutine("ShowHints");
    }
}
