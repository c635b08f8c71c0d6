/*
 * Provides configuration values by key. It prefers the value held by the
 * GTM_Singleton<TagManagerObject> store and falls back to a local default table. Start fills that
 * table, choosing ad unit IDs and rating links from the runtime platform and AppController's
 * Android sub-platform. getTAGsValue decides on each call which source to use.
 */
using System.Collections.Generic;
using UnityEngine;

public class TAGsManager : MonoBehaviour
{
    /// <summary>
    /// The store's value for this key must be exactly "true" before any stored value is returned.
    /// </summary>
    public static string TAGs_IS_LOADED = "TAGs_IS_LOADED";

    public static string iap_PreviewHintPackSize = "iap_PreviewHintPackSize";
    public static string feature_PreviewHint_InitialCount = "feature_PreviewHint_InitialCount";
    public static string feature_PreviewHint_DefaultRewards = "feature_PreviewHint_DefaultRewards";
    public static string feature_ScenesBetweenADs = "feature_ScenesBetweenADs";
    public static string feature_HintTimeout = "HintTimeout";
    public static string feature_ADsTestDeviceIDs = "ADsTestDeviceIDs";
    public static string feature_AdmobAndroidID = "AdmobAndroidID";
    public static string feature_AdmobAndroidHighID = "AdmobAndroidHighID";
    public static string feature_AdMobKeywords = "AdMobKeywords";
    public static string feature_ScenesBetweenRateDialog = "feature_ScenesBetweenRateDialog";
    public static string feature_RateURL = "feature_RateURL";
    public static string feature_PhotoHintGiftLevels = "feature_PhotoHintGiftLevels";
    public static string feature_PhotoHintGiftCount = "feature_PhotoHintGiftCount";
    public static string feature_TestID = "feature_TestID";
    public static string openAllScenes = "openAllScenes";

    /// <summary>
    /// This size fills both the pack size entry and the pack purchase value below.
    /// </summary>
    public static int iap_PreviewHintPackDefaultSize = 10;

    public static string promo_startPromoSessionCount = "promo_startPromoSessionCount";
    public static string promo_sessionsBetweenPromo = "promo_sessionsBetweenPromo";
    public static string promo_timeBetweenPromo = "promo_timeBetweenPromo";
    public static string promo_applicationIDForPromo = "promo_applicationIDForPromo";

    /// <summary>
    /// The table is filled only in Start, so a fallback lookup made before Start finds nothing and
    /// returns null.
    /// </summary>
    Dictionary<string, string> _defaultValues = new Dictionary<string, string>();

    private void Start()
    {
        // Purchase values are comma-separated name:amount entries, where the amount is a count or
        // Ever. Dictionary.Add throws on a repeated key, so Start must run only once and the keys
        // must stay distinct.
        _defaultValues.Add(NortevikPurchasing.IapId_FastHint, "FastHint:Ever");
        _defaultValues.Add(NortevikPurchasing.IapId_UnlockNoAds, "UnlockNoAds:Ever");
        _defaultValues.Add(NortevikPurchasing.IapId_Skip, "Skip:Ever");
        _defaultValues.Add(NortevikPurchasing.IapId_GoldMaster, "FastHint:Ever, Skip:Ever, UnlockNoAds:Ever, PreviewHint:Ever");
        _defaultValues.Add(NortevikPurchasing.IapId_LikeABoss, "FastHint:Ever, Skip:Ever, UnlockNoAds:Ever, PreviewHint:50");

        _defaultValues.Add(NortevikPurchasing.IapId_PreviewHintPack, "PreviewHint:" + iap_PreviewHintPackDefaultSize.ToString());
        _defaultValues.Add(iap_PreviewHintPackSize, iap_PreviewHintPackDefaultSize.ToString());
        _defaultValues.Add(feature_PreviewHint_InitialCount, "3");
        _defaultValues.Add(feature_PreviewHint_DefaultRewards, "0");
        _defaultValues.Add(feature_ScenesBetweenADs, "2");
        _defaultValues.Add(feature_ADsTestDeviceIDs, string.Empty);
        _defaultValues.Add(feature_HintTimeout, "30");
        // Ad IDs and the rate URL are added only here, for the listed Android sub-platforms and
        // the macOS player, which gets the rate URL only. On other platforms these keys are absent
        // and the fallback returns null.
        if (Application.platform == RuntimePlatform.Android)
        {
            // At most one branch matches, so any other sub-platform adds none of these keys.
            if (lannebex.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay))
            {
                _defaultValues.Add(feature_AdmobAndroidID, "YOUR_ADMOB_GOOGLEPLAY_AD_UNIT_ID");
                _defaultValues.Add(feature_AdmobAndroidHighID, "YOUR_ADMOB_GOOGLEPLAY_HIGH_AD_UNIT_ID");
                // The rate link combines Application.identifier with the store's own URI scheme.
                _defaultValues.Add(feature_RateURL, "market://details?id=" + Application.identifier);
            }
            else if (lannebex.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps))
            {
                _defaultValues.Add(feature_AdmobAndroidID, "YOUR_ADMOB_SAMSUNG_AD_UNIT_ID");
                _defaultValues.Add(feature_AdmobAndroidHighID, "YOUR_ADMOB_SAMSUNG_HIGH_AD_UNIT_ID");
                _defaultValues.Add(feature_RateURL, "samsungapps://ProductDetail/" + Application.identifier);
            }
            else if (lannebex.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.Amazon))
            {
                _defaultValues.Add(feature_AdmobAndroidID, "YOUR_ADMOB_AMAZON_AD_UNIT_ID");
                _defaultValues.Add(feature_AdmobAndroidHighID, "YOUR_ADMOB_AMAZON_HIGH_AD_UNIT_ID");
                _defaultValues.Add(feature_RateURL, "amzn://apps/android?p=" + Application.identifier);
            }
            else if (lannebex.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.AmazonUnderground))
            {
                // These values are the same as in the preceding branch.
                _defaultValues.Add(feature_AdmobAndroidID, "YOUR_ADMOB_AMAZON_AD_UNIT_ID");
                _defaultValues.Add(feature_AdmobAndroidHighID, "YOUR_ADMOB_AMAZON_HIGH_AD_UNIT_ID");
                _defaultValues.Add(feature_RateURL, "amzn://apps/android?p=" + Application.identifier);
            }
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            _defaultValues.Add(feature_RateURL, "https://itunes.apple.com/app/time-trap-hidden-objects-game/idYOUR_APP_STORE_ID?mt=12");
        }
        _defaultValues.Add(feature_ScenesBetweenRateDialog, "5");
        _defaultValues.Add(feature_PhotoHintGiftCount, "3");
        // Several levels are kept in one comma-separated string, here 5 and 14.
        _defaultValues.Add(feature_PhotoHintGiftLevels, "5,14");
        _defaultValues.Add(feature_TestID, "YOUR_TEST_ID; ");
        _defaultValues.Add(feature_AdMobKeywords, string.Empty);
        _defaultValues.Add(openAllScenes, "NO");

        _defaultValues.Add(promo_startPromoSessionCount, "2");
        _defaultValues.Add(promo_sessionsBetweenPromo, "2");
        _defaultValues.Add(promo_timeBetweenPromo, "12");
        _defaultValues.Add(promo_applicationIDForPromo, "com.zenvozo.hiddenobjectgames.loveromance,com.zenvozo.holmes,com.zenvozo.zombies,com.zenvozo.timetrap,com.zenvozo.hiddenobjectadventure.aroundtheworld");


        getTAGsValue(openAllScenes);
    }

    /// <summary>
    /// Falls back to the default table when the loaded flag is missing or not "true", or when the
    /// stored value is the marker "=default=". With the flag "true" and a stored value of 7, it
    /// returns 7. Otherwise it returns the default, or null if the key has no default. Each call
    /// logs which branch was taken.
    /// </summary>
    public string getTAGsValue(string key)
    {
        string TAGsIsLoaded = GTM_Singleton<TagManagerObject>.Instance.GetString(TAGs_IS_LOADED);
        string currTAG = GTM_Singleton<TagManagerObject>.Instance.GetString(key);

        if (TAGsIsLoaded == null || !TAGsIsLoaded.Equals("true") || string.Equals(currTAG, "=default="))
        {
            Debug.Log("TIMETRAP TAGsManager : TAGs not updated -> load default");
            string value;
            if (_defaultValues.TryGetValue(key, out value))
            {
                return value;
            }
            else
            {
                Debug.Log("ERROR : TIMETRAP TAGsManager : getTAGsValue - " + key + " - no such key in _defaultValues");
                return null;
            }
        }
        else
        {
            Debug.Log("TIMETRAP TAGsManager : TAGs was loaded | currTAG:key = " + currTAG + ":" + key);
            return currTAG;
        }
    }
}
