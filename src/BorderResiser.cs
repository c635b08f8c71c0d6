/*
 * Frames a panel with border bars sized to the gap between it and its parent. Once the
 * LoadSceneAnimationController on the same object reports that its animation has ended, the bars
 * shrink to zero and the parent is hidden. Clicks are ignored from Start until that close
 * finishes.
 */
using UnityEngine;
using System.Collections;
using lannebex.domain;

public class BorderResiser : MonoBehaviour
{
    public GameObject[] borders;

    private float size;
    private bool check = true;

    // Use this for initialization
    void Start()
    {
        AppController.IgnoreClicking(true);
        StartCoroutine(WaitForNextStart());
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<LoadSceneAnimationController>().isAnimationEnded && check)
        {
            StartCoroutine(ClosePanel());
        }
    }

    IEnumerator WaitForNextStart()
    {
        // this is because in Start() component size is wrong
        yield return null;
        // Half the height difference goes to each bar. A parent of 1080 and a panel of 900 give 90
        // per bar.
        size = (gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta.y - gameObject.GetComponent<RectTransform>().sizeDelta.y) / 2;
        foreach (GameObject go in borders)
        {
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size);
        }
    }

    IEnumerator ClosePanel()
    {
        // Clearing check first keeps Update from starting this coroutine again on later frames.
        check = false;
        while (size > 0)
        {
            // The bars shrink 100 units per second, so 90 takes about 0.9 seconds.
            size -= Time.deltaTime * 100;
            foreach (GameObject go in borders)
            {
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size);
            }
            yield return null;
        }
        AppController.IgnoreClicking(false);
        gameObject.transform.parent.gameObject.SetActive(false);
    }

}
