/*
 * Scales x and y by the factor clamped between GUIParameters.MinZoom and MaxZoom; z stays at 1.
 */
using UnityEngine;

public class ZoomCanvas : MonoBehaviour
{
    public void SetScaleFactor(float f)
    {
        f = Mathf.Clamp(f, GUIParameters.MinZoom, GUIParameters.MaxZoom);
        transform.localScale = new Vector3(f, f, 1f);
    }
}
