using System.Collections;
using UnityEngine;

/// <summary>
/// Repository item that returns to its slot in the item panel.
/// </summary>
public class PickItem : MonoBehaviour
{
    public Transform itemPanel;

    public IEnumerator ItemBackToUI(int index)
    {
        transform.SetParent(itemPanel.GetChild(index));
        Vector3 from = transform.localPosition;
        for (float t = 0f; t < 0.3f; t += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(from, Vector3.zero, t / 0.3f);
            yield return null;
        }
        transform.localPosition = Vector3.zero;
    }
}
