using UnityEngine;
using lannebex.domain;

/// <summary>
/// The zoom tutorial panel of the first level; a tap closes it once the pre-scene script is gone.
/// </summary>
public class ZoomInfoManager : MonoBehaviour
{
    public bool waitBeforeSetup;

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (waitBeforeSetup && GameObject.Find("PresceneScriptCanvas") != null)
            {
                return;
            }
            AppController.IgnoreClicking(false);
            gameObject.SetActive(false);
        }
    }
}
