using UnityEngine;

/// <summary>
/// Level list; button i is centred when the content is shifted by i steps.
/// </summary>
public class CoverFlowScroll : MonoBehaviour
{
    public RectTransform content;
    public float buttonStep = 300f;

    public void GoToButton(int i)
    {
        content.anchoredPosition = new Vector2(-i * buttonStep, content.anchoredPosition.y);
    }
}
