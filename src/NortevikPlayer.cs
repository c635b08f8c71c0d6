using UnityEngine;
using lannebex.domain;

/// <summary>
/// The player's features, kept in PlayerPrefs. Nothing is bought in this build, so the features
/// stay off until granted.
/// </summary>
public class NortevikPlayer {
	public const string FeatureId_PreviewHint = "feature_PreviewHint";
	public const string FeatureId_FastHint = "feature_FastHint";
	public const string FeatureId_UnlockNoAds = "feature_UnlockNoAds";

	public bool FeatureFastHint {
		get {
			return PlayerPrefs.GetInt(FeatureId_FastHint, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(FeatureId_FastHint, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool FeatureUnlockNoAds {
		get {
			return PlayerPrefs.GetInt(FeatureId_UnlockNoAds, 0) == 1;
		}
	}

	/// <summary>
	/// Starts at the TAGs initial count until the first change is stored.
	/// </summary>
	public int PreviewHintCount {
		get {
			if(!PlayerPrefs.HasKey(FeatureId_PreviewHint)){
				int initialCount = 3;
				if(!int.TryParse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_PreviewHint_InitialCount), out initialCount)){
					NortevikUtils.NortevikDebugWarning("NORTEVIK NortevikPlayer : PreviewHintCount | feature_PreviewHint_InitialCount is empty");
					initialCount = 3;
				}
				return initialCount;
			}
			return PlayerPrefs.GetInt(FeatureId_PreviewHint);
		}
	}

	public void AddPreviewHint(int count){
		PlayerPrefs.SetInt(FeatureId_PreviewHint, PreviewHintCount + count);
		PlayerPrefs.Save();
	}
}
