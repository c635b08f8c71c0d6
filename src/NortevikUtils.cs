/*
 * Logging helpers that prefix each message with the game time, e.g. 3.14159 seconds gives "03.14 |
 * msg". They always send the message to the Crashlytics log, and echo it to the Unity console as a
 * log, error or warning only when AppController.isDebugBuild is set.
 */
using UnityEngine;

public class NortevikUtils : MonoBehaviour {
    public static void NortevikDebugOut(object msg)
    {
        msg = Time.time.ToString("00.00") + " | " + msg;
        if (lannebex.domain.AppController.isDebugBuild)
        {
            Debug.Log(msg);
        }

		Fabric.Crashlytics.Crashlytics.Log(msg.ToString());
    }

    public static void NortevikDebugError(object msg)
    {
        msg = Time.time.ToString("00.00") + " | " + msg;

		Fabric.Crashlytics.Crashlytics.Log(msg.ToString());

        if (lannebex.domain.AppController.isDebugBuild)
        {
            Debug.LogError(msg);
        }
    }

    public static void NortevikDebugWarning(object msg)
    {
        msg = Time.time.ToString("00.00") + " | " + msg;
        
		Fabric.Crashlytics.Crashlytics.Log(msg.ToString());

        if (lannebex.domain.AppController.isDebugBuild)
        {
            Debug.LogWarning(msg);
        }
    }
}
