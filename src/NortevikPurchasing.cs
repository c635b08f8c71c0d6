using UnityEngine;

/// <summary>
/// In-app product ids; the store itself is not part of this build.
/// </summary>
public class NortevikPurchasing : MonoBehaviour {
	public static string IapId_FastHint = "iap_FastHint";
	public static string IapId_UnlockNoAds = "iap_UnlockNoAds";
	public static string IapId_Skip = "iap_Skip";
	public static string IapId_GoldMaster = "iap_GoldMaster";
	public static string IapId_LikeABoss = "iap_LikeABoss";
	public static string IapId_PreviewHintPack = "iap_PreviewHintPack";
}
