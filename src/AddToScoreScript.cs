/*
 * Floats a score label toward the top-right corner over 3 seconds, fades it over 2.5, and destroys
 * it after 4.
 */
using UnityEngine;
using DG.Tweening;

public class AddToScoreScript : MonoBehaviour
{
    private RectTransform rect;

    void Awake()
    {
        Destroy(gameObject, 4);
        rect = gameObject.GetComponent<RectTransform>();
        transform.DOMove(new Vector2(Screen.width * 0.88f, Screen.height * 0.95f), 3);
        GetComponent<UnityEngine.UI.Text>().DOFade(0, 2.5f);
    }
}
