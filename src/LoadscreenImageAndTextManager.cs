/*
 * Animates one loading-screen element through keypointsList in order, one step per frame, then
 * sets isEnded and tells the LoadSceneAnimationController on this object or a parent. An absolute
 * keypoint tweens position, scale and alpha from their values when it begins; any other keypoint
 * is a pause. NextKeypoint cuts the running keypoint short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the keyframes of one loading-screen image, text or image with text.
/// </summary>
public class LoadscreenImageAndTextManager : MonoBehaviour
{
    public Vector3 startPosition;
    public List<Keypoint> keypointsList = new List<Keypoint>();
    public bool isImage;
    public bool isText;
    public bool isImageWithText;
    public bool isEnded;
    public GameObject textGO;

    private bool skipKeypoint;

    /// <summary>
    /// Each keyframe starts from the object's state at that moment, so nothing is recorded here.
    /// </summary>
    public void Initialize()
    {
    }

    public void StartAnimationCoroutine()
    {
        StartCoroutine(AnimationCoroutine());
    }

    public void NextKeypoint()
    {
        skipKeypoint = true;
    }

    IEnumerator AnimationCoroutine()
    {
        foreach (Keypoint keypoint in keypointsList)
        {
            // Cleared for each keypoint, so a NextKeypoint call ends only the keypoint running at
            // that moment.
            skipKeypoint = false;
            float elapsed = 0f;
            if (keypoint.isAbsolute)
            {
                Vector3 fromPosition = transform.localPosition;
                float fromScale = transform.localScale.x;
                float fromAlpha = GetAlpha();
                // A frame passes before each step: with time 2 and frames of 0.5 second, k goes
                // 0.25, 0.5, 0.75, 1. A time of zero or less skips the loop.
                while (elapsed < keypoint.time && !skipKeypoint)
                {
                    yield return null;
                    elapsed += Time.deltaTime;
                    Apply(keypoint, fromPosition, fromScale, fromAlpha, Mathf.Clamp01(elapsed / keypoint.time));
                }
                // Repeated at k = 1 so that a skipped or zero-time keypoint still ends exactly on
                // its targets.
                Apply(keypoint, fromPosition, fromScale, fromAlpha, 1f);
            }
            else
            {
                // A stop waits for a tap, or for its time when it has one.
                while (!skipKeypoint && (keypoint.time <= 0 || elapsed < keypoint.time))
                {
                    yield return null;
                    elapsed += Time.deltaTime;
                }
            }
        }
        isEnded = true;
        GetComponentInParent<LoadSceneAnimationController>().CheckForEndOfAllAnimations();
    }

    void Apply(Keypoint keypoint, Vector3 fromPosition, float fromScale, float fromAlpha, float k)
    {
        // A value of -1, or -1 on all three axes for position, leaves that property as it is.
        // Scale tweens from the x scale taken when the keypoint began and is written to all three
        // axes.
        if (keypoint.position != new Vector3(-1, -1, -1))
        {
            transform.localPosition = Vector3.Lerp(fromPosition, keypoint.position, k);
        }
        if (keypoint.scale != -1)
        {
            float s = Mathf.Lerp(fromScale, keypoint.scale, k);
            transform.localScale = new Vector3(s, s, s);
        }
        if (keypoint.alpha != -1)
        {
            SetAlpha(Mathf.Lerp(fromAlpha, keypoint.alpha, k));
        }
    }

    float GetAlpha()
    {
        // An image with text reads its Image alpha, and SetAlpha then writes the result to the
        // child text as well.
        if (isText)
        {
            return GetComponent<Text>().color.a;
        }
        return GetComponent<Image>().color.a;
    }

    void SetAlpha(float a)
    {
        if (isImage || isImageWithText)
        {
            Color c = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(c.r, c.g, c.b, a);
        }
        if (isText)
        {
            Color c = GetComponent<Text>().color;
            GetComponent<Text>().color = new Color(c.r, c.g, c.b, a);
        }
        if (isImageWithText)
        {
            Color c = textGO.GetComponent<Text>().color;
            textGO.GetComponent<Text>().color = new Color(c.r, c.g, c.b, a);
        }
    }
}
