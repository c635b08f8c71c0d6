/*
 * CloseDialog hides the shop panel at once by deactivating its object, with no fade.
 */
using UnityEngine;

public class ShopPanelManager : MonoBehaviour {
	public void CloseDialog(){
		gameObject.SetActive(false);
	}
}
