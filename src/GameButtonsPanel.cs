using UnityEngine;
using UnityEngine.UI;
using lannebex.domain;

/// <summary>
/// The level's button panel: hint and scope counters, the hint block timer and the Back button.
/// </summary>
public class GameButtonsPanel : MonoBehaviour
{
    public static GameButtonsPanel Instance;

    public int countHint;
    public int countScope;

    void Awake()
    {
        Instance = this;
    }

    public void StopsHintBlockTimer()
    {
        GameObject hintButton = GetComponent<GUIPanelResizer>().HintButton;
        hintButton.transform.Find("timer").gameObject.SetActive(false);
        hintButton.GetComponent<Button>().interactable = true;
    }

    public void HandleAndroidBackButtonPress()
    {
        AppController.Instance.MoveToLevel(1, false);
    }
}
