using UnityEngine;

/// <summary>
/// Class serves a single purpose - declare fields that will be connected with the objects in main menu
/// </summary>
public class MainMenuObjectHolder : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector.
    /// </summary>
    public GameObject CrossPromoPanel;
}
