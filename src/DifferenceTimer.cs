/*
 * Only carries ignoreClickCounting, false by default; the class has no behaviour of its own.
 */
using UnityEngine;

public class DifferenceTimer : MonoBehaviour {
	public bool ignoreClickCounting = false;
}
