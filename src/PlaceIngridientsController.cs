using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Slot for a dragged ingredient; the pointer over it becomes the key's drop target.
/// </summary>
public class PlaceIngridientsController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject keyAtThePlace;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (TransformKeys.Instance != null)
        {
            TransformKeys.Instance.mouseOverPosition = gameObject;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (TransformKeys.Instance != null && TransformKeys.Instance.mouseOverPosition == gameObject)
        {
            TransformKeys.Instance.mouseOverPosition = null;
        }
    }
}
