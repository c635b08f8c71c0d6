/*
 * SCRIPT USED FOR MOVEMENT DRAG AND DROP EVENT 
 */

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drag handler for an item that unlocks the level. While held it follows the pointer, and on
/// release at the key element it ends the game; otherwise it returns to its UI slot.
/// </summary>
public class TransNeedEl : MonoBehaviour
{
    /// <summary>
    /// Holds the item last pressed; set in OnMouseDown.
    /// </summary>
    public static TransNeedEl Instance;

    public Transform locks;
    public Sprite locku;

    private PickItem pick;
    private GameObject gameController;
    public int index;
    /// <summary>
    /// When false, a drop away from the key element leaves the item where it was released.
    /// </summary>
    public bool checkPos;
	void Start ()
	{
	    // Must find an object named GameController that carries a TransitionNext component, for a
	    // successful drop.
	    gameController = GameObject.Find("GameController");
	    checkPos = true;

	}

    bool checkPress;
    void Update()
    {
        // Dragging follows the pointer only once GameLogicFind reports no items left.
        if (checkPress && GameLogicFind.Instance.isNullItems)
        {
            // The pointer position is offset by half the size left and up, which puts the pointer
            // at the element's centre when its pivot is the top-left corner.
            Vector2 sizeObj = gameObject.GetComponent<RectTransform>().sizeDelta;
            if (Input.mousePresent)
            {
                // Get mouse position
                Vector3 pointerPosition = new Vector3(Input.mousePosition.x - 
					sizeObj.x / 2f ,
                    Input.mousePosition.y + sizeObj.y / 2f,
                    Input.mousePosition.z);

                // Change the position
                gameObject.GetComponent<RectTransform>().position = pointerPosition;
            }
            else if (Input.touchCount > 0)
            {
                // Get mouse position
                Vector3 pointerPosition = new Vector3(
					Input.GetTouch(0).position.x - sizeObj.x / 2f,
                    Input.GetTouch(0).position.y + sizeObj.y / 2f,
                    0);
                // Change the position
				gameObject.GetComponent<RectTransform>().position = pointerPosition;
            }
			else
			{
						// With neither a mouse nor a touch present, the drag is treated as a
						// release.
						NortevikUtils.NortevikDebugOut("TIMETRAP Loose focus");
						OnMouseUp ();
			}
        }
    }

    public void OnMouseEnter()
    {
        NortevikUtils.NortevikDebugWarning("****** TIMETRAP : Repository Item : OnMouseEnter");
    }

    public void OnMouseExit()
    {
        NortevikUtils.NortevikDebugWarning("******* TIMETRAP : Repository Item : OnMouseExit");
    }

    public void OnMouseDown()
    {
        NortevikUtils.NortevikDebugOut("TIMETRAP : Repository Item : OnMouseDown");
        checkPress = true;
        Instance = this;
    }

    public void OnMouseUp()
    {
        NortevikUtils.NortevikDebugOut("TIMETRAP : Repository Item : OnMouseUp");
        checkPress = false;

	    // In this scene the drop is judged by distance: e.g. 50 units from the key element sets
	    // enter, while 70 or more clears it. Other scenes keep whatever enter already holds.
	    if (SceneManager.GetActiveScene().name == "Level01hidden") 
		{
		    float distance = Vector3.Distance(this.transform.position, KeyElController.Instance.gameObject.transform.position);
			NortevikUtils.NortevikDebugOut("TIMETRAP : Repository Item dropped with distance: " + distance );
		    if (distance < 70f) {
		      KeyElController.Instance.enter = true;
		    }
		    else {
		      KeyElController.Instance.enter = false;
		    }	
    	}

        if (KeyElController.Instance.enter && GameLogicFind.Instance.isNullItems)
        {
            // Destroy takes effect after the current frame, so the following lines still run on
            // this object.
            Destroy(gameObject);
            gameController.GetComponent<TransitionNext>().enabled = true;
            locks.gameObject.GetComponent<Image>().sprite = locku;
            GameLogicFind.Instance.isEndGame = true;
        }
        else
        {
            if (!KeyElController.Instance.enter && checkPos)
            {
                // Sends the item back through PickItem, which must be on the same object, using
                // its index.
                StartCoroutine(gameObject.GetComponent<PickItem>().ItemBackToUI(index));

            }
        }
    }

    public void Blink(int count, float highlightedTime, float nonhighlightedTime)
    {
        // Returns without blinking when the object has no Image.
        Image img = gameObject.GetComponent<Image>();
        if (null == img)
        {
            NortevikUtils.NortevikDebugWarning("TIMETRAP img is null");
            return;
        }

        // run the coroutine that will continuously blink the element
        StartCoroutine(BlinkCoroutine(count, highlightedTime, nonhighlightedTime));
    }

    // Coroutine that will blink an element until the user does something else
    private System.Collections.IEnumerator BlinkCoroutine(int count, float highlightedTime, float nonhighlightedTime)
    {
        // Runs count cycles of alpha 0.25 for highlightedTime, then alpha 1 for
        // nonhighlightedTime, keeping RGB. For example, 3, 0.5, 0.5 lasts about 3 seconds, and a
        // count of 0 changes nothing.
        int i = 0;
        Image img = gameObject.GetComponent<Image>();
        while (i < count)
        {
            // set alpha
            Color c = img.color;
            c.a = 0.25f;
            img.color = c;

            yield return new WaitForSeconds(highlightedTime);

            // restore alpha
            c = img.color;
            c.a = 1.0f;
            img.color = c;

            yield return new WaitForSeconds(nonhighlightedTime);
            i++;
        }

        yield return new WaitForEndOfFrame();
    }
}
