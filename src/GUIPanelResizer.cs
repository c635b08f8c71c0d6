/*
 * On Start, gives the RectTransform the app's MainPanelHeight as its height and keeps its width;
 * HintButton is only held.
 */
using UnityEngine;
using lannebex.domain;

public class GUIPanelResizer : MonoBehaviour
{
    public GameObject HintButton;

    void Start()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, AppController.Instance.GUIParams.MainPanelHeight);
    }
}
