/*
 * Exposes the standalone input module's pointer data statically, through the instance stored in
 * Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An addition to the standard Unity event system 
/// </summary>
public class ExtendedStandaloneInputModule : StandaloneInputModule
{
    private static ExtendedStandaloneInputModule _instance;

    public static PointerEventData GetPointerEventData(int pointerId = PointerInputModule.kMouseLeftId)
    {
        PointerEventData eventData;
		// Passing true creates the data when none exists yet for this id; this needs the module's
		// Awake to have run first.
		_instance.GetPointerData(pointerId, out eventData, true);
        return eventData;
    }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }
}
