using UnityEngine;

/// <summary>
/// Drop target for the key; enter is set by pointer enter and exit events, and TransNeedEl
/// overrides it by distance in Level01hidden.
/// </summary>
public class KeyElController : MonoBehaviour
{
    public static KeyElController Instance;

    public bool enter;
	// Use this for initialization
	void Start ()
	{
	    // Instance is set in Start, so it is null for any code that reads it in an earlier Awake.
	    Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ElmenentEnter()
    {
        enter = true;
    }

    public void ElmenentExit()
    {
        enter = false;
    }
}
