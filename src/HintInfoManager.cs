/*
 * Shows two tutorial panels once per install. When the scene has neither PresceneScriptCanvas nor
 * ZoomInfoPanel and two more seconds pass, the photo-hint panel opens if countScope is zero. After
 * that panel is hidden, the hint panel follows six seconds later if countHint is zero. The
 * HintInfoPanelShown preference is saved as soon as the first step runs, so later scenes disable
 * this object. CloseTabHelper closes a panel: it cancels pending coroutines, fades the tab and
 * then hides it.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using lannebex.domain;

public class HintInfoManager : MonoBehaviour {

    public GameObject PhotoHintInfo;
    public GameObject HintInfo;
    public GameObject BlockToRemove;
    public GameObject BlockToActivate;

    /// <summary>
    /// Marks that the photo panel was shown; isHintInfoEnabled below keeps Update from starting the
    /// hint coroutine again on every frame.
    /// </summary>
    private bool isPhotoHintInfoEnabled;
    private bool isHintInfoEnabled;
    /// <summary>
    /// Becomes true once neither blocking object exists, and is never reset.
    /// </summary>
    private bool readyToStart;

    // Use this for initialization
    void Start () {
        if (!PlayerPrefs.HasKey("HintInfoPanelShown"))
        {
            StartCoroutine(ShowPhotoHintInfo());
        }
        else
        {
            gameObject.SetActive(false);
        }
	}

    void Update()
    {
        if (!readyToStart)
        {
            if (GameObject.Find("PresceneScriptCanvas") == null && GameObject.Find("ZoomInfoPanel") == null)
                readyToStart = true;
        }


        // Fires on the first frame after the photo panel is hidden. ShowHintInfo sets
        // isHintInfoEnabled at once, so later frames skip this.
        if (isPhotoHintInfoEnabled && !isHintInfoEnabled && !PhotoHintInfo.activeInHierarchy)
        {
            StartCoroutine(ShowHintInfo());
            
        }
    }

    /// <summary>
    /// Stops every running coroutine of this component first, so only the close sequence runs.
    /// </summary>
    public void CloseTabHelper(GameObject tab, float time)
    {
        StopAllCoroutines();
        StartCoroutine(CloseTab(tab, time));
    }

    IEnumerator ShowPhotoHintInfo()
    {

        while (!readyToStart) yield return null;

        yield return new WaitForSeconds(2f);

        // Saved before the counts are checked, so the panels are offered at most once even when
        // neither is shown.
        PlayerPrefs.SetInt("HintInfoPanelShown", 1);

        if (GameButtonsPanel.Instance.countScope == 0)
        {
            AppController.IgnoreClicking(true);
            PhotoHintInfo.SetActive(true);
            PhotoHintInfo.GetComponentInChildren<PanelFadeAnimationScript>().openPanel = true;
            isPhotoHintInfoEnabled = true;
        }
        else
        {
            // If a scope was already used, the photo panel is skipped and the hint panel is tried
            // directly.
            TryToShowHintInfo();
        }
    }

    IEnumerator ShowHintInfo()
    {
        isHintInfoEnabled = true;
        yield return new WaitForSeconds(6f);
        TryToShowHintInfo();
    }

    private void TryToShowHintInfo()
    {
        if (GameButtonsPanel.Instance.countHint == 0)
        {
            AppController.IgnoreClicking(true);
            HintInfo.SetActive(true);
            HintInfo.GetComponentInChildren<PanelFadeAnimationScript>().openPanel = true;

            if (GameObject.Find("timer") != null)
            {
                GameButtonsPanel.Instance.StopsHintBlockTimer();
                GameButtonsPanel.Instance.StopAllCoroutines();
            }
        }
    }




    /// <summary>
    /// Waits the given delay and starts the fade-out. After one more second it re-enables clicking
    /// and hides the tab, which lets Update move on.
    /// </summary>
    IEnumerator CloseTab(GameObject tab, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        tab.GetComponentInChildren<PanelFadeAnimationScript>().hidePanel = true;
        yield return new WaitForSeconds(1f);
        AppController.IgnoreClicking(false);
        tab.SetActive(false);
    }
}
