/*
 * Transform key on touch in hidden scene
 */

using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lets a key be dragged with the mouse and dropped onto a slot, whose PlaceKeysController or
/// PlaceIngridientsController records which key occupies it. A key dropped elsewhere moves back to
/// its start under ui.
/// </summary>
public class TransformKeys : MonoBehaviour
{
    /// <summary>
    /// The key most recently pressed.
    /// </summary>
    public static TransformKeys Instance;

    public CanvasGroup cvsGrp;
	bool checkPress;

    public Vector3 startPosKey;
	public Vector3 startLocScale;

	/// <summary>
	/// Slot currently under the pointer, cleared on each press; the drop target is read from it on
	/// release.
	/// </summary>
	public GameObject mouseOverPosition;
	public GameObject ui;
	/// <summary>
	/// Slot this key occupies, or null when the key is at its start.
	/// </summary>
	public GameObject myCurrentPlace;

    /// <summary>
    /// False while MoveToTarget is running, so presses and return moves are ignored until the move
    /// ends.
    /// </summary>
    private bool isTargetable = true;


    void Update()
    {
        if (checkPress)
        {
            // Follows the raw mouse position with no offset.
            gameObject.GetComponent<RectTransform>().position = Input.mousePosition;
        }
    }

    public void OnMouseDown()
    {
        if (isTargetable)
        {
            Instance = this;
            mouseOverPosition = null;
            checkPress = true;
            // Turning off raycast blocking lets pointer events reach the slots under the dragged
            // key.
            cvsGrp.blocksRaycasts = false;
            cvsGrp.interactable = false;
        }
    }

    public void OnMouseUp()
    {
        checkPress = false;
		cvsGrp.blocksRaycasts = true;
        cvsGrp.interactable = true;



		// A drop counts only on a slot other than the current one. Dropping back on its own slot,
		// or on nothing, takes the else branch and sends the key to its start.
		if (mouseOverPosition != null && myCurrentPlace != mouseOverPosition) {


			if (myCurrentPlace != null) 
			{
				PlaceIngridientsController pc = myCurrentPlace.GetComponent<PlaceIngridientsController> ();
				// Each old slot record is cleared only if it still points to this key.
				if (pc != null && pc.keyAtThePlace == gameObject) {
					pc.keyAtThePlace = null;
				}
				PlaceKeysController pk = myCurrentPlace.GetComponent<PlaceKeysController> ();
				if (pk != null && pk.keyAtThePlace == gameObject) {
					pk.keyAtThePlace = null;
				}
				myCurrentPlace = null;
			}

			PlaceKeysController posKeyController = mouseOverPosition.GetComponent<PlaceKeysController> ();
			if (posKeyController != null) {

                // When the target slot is held by another key, fuse02 sends that key home. Other
                // scenes redirect this key to the other of pos1 and pos2, leaving the occupant in
                // place.
                if (posKeyController.keyAtThePlace != null && posKeyController.keyAtThePlace != gameObject)
                {
                    TransformKeys tk = posKeyController.keyAtThePlace.GetComponent<TransformKeys>();
                    if (tk != null)
                    {
                        // Exchange the position one to the other
                        if (SceneManager.GetActiveScene().name.Equals("fuse02"))
                        {
                            tk.BackToStart();
                        }
                        else
                        {
                            GameObject pos1 = GameObject.Find("pos1");
                            GameObject pos2 = GameObject.Find("pos2");
                            if (mouseOverPosition == pos1)
                            {
                                mouseOverPosition = pos2;
                                posKeyController = mouseOverPosition.GetComponent<PlaceKeysController>();
                            }
                            else if (mouseOverPosition == pos2)
                            {
                                mouseOverPosition = pos1;
                                posKeyController = mouseOverPosition.GetComponent<PlaceKeysController>();
                            }
                        }
                    }
                }

				// If the target is neither pos1 nor pos2, the occupant's record is overwritten
				// with this key.
				posKeyController.keyAtThePlace = gameObject;
			}

			gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

			myCurrentPlace = mouseOverPosition;

            StartCoroutine(MoveToTarget(mouseOverPosition.transform.position, mouseOverPosition));

		}
        else
        {
            // Back to start position
            if (isTargetable)
            {
                BackToStart();
            }
        }
    }

    public  void BackToStart()
    {
        if( myCurrentPlace != null)
        {
            // The ingredient slot is cleared whichever key it holds; the key slot is cleared only
            // if it holds this key.
            PlaceIngridientsController pc = myCurrentPlace.GetComponent<PlaceIngridientsController>();
            if (pc != null)
            {
                pc.keyAtThePlace = null;
            }
            PlaceKeysController pk = myCurrentPlace.GetComponent<PlaceKeysController>();
            if (pk != null && pk.keyAtThePlace == gameObject)
            {
                pk.keyAtThePlace = null;
            }
            myCurrentPlace = null;
        }


        gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        StartCoroutine(MoveToTarget(startPosKey, ui));
    }

    IEnumerator MoveToTarget(Vector3 target, GameObject parent)
    {
        // A call made while another move runs does nothing but wait one frame, so requests are
        // dropped, not queued.
        if (isTargetable)
        {
            isTargetable = false;
            float distanceElement = 10f;
            Debug.Log("Start MoveToTarget coroutine");
            if (parent != null)
            {
                // Repeats SetParent until the parent's name matches the target's name.
                while (transform.parent.name != parent.transform.name)
                {
                    transform.SetParent(parent.transform);
                }
            }

            transform.localScale = Vector3.one;

            // Distance is measured before each step, so the loop ends one step after the key comes
            // within 1 unit. At 1000 units per second, a key 500 units away arrives in about half
            // a second.
            while (distanceElement > 1f)
            {
                distanceElement = Vector3.Distance(transform.position, target);

                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, target, Time.deltaTime * 1000);
                // Waiting Time.deltaTime keeps roughly one step per frame.
                yield return new WaitForSeconds(Time.deltaTime);
            }

            if (parent != null)
            {
                // Stretches the key to fill its new parent with zero offsets: in fuse02 only for
                // slot targets, and in office012 for every target including the start.
                if ( SceneManager.GetActiveScene().name.Equals("fuse02") && target != startPosKey)
                    {
                        gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
                        gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    }

                // with scene "office012" right position 
                if (SceneManager.GetActiveScene().name.Equals("office012"))
                {
                    gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
                    gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                }

            }
            Debug.Log("End MoveToTarget coroutine");
            isTargetable = true;
        }
        yield return new WaitForSeconds(Time.deltaTime);
    }

    public void Blink(int count, float highlightedTime, float nonhighlightedTime)
    {
        // Same early return as in TransNeedEl when there is no Image.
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
        // Same cycles as TransNeedEl.BlinkCoroutine: alpha 0.25, then 1, for each count, ending
        // opaque.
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
