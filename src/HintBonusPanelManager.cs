/*
 * Shows a cross-promotion dialog that offers a hint reward for opening another game's store page.
 * Awake picks the first game in a scene-dependent list that is neither recorded in the
 * DownloadedGamesID preference nor installed on the device. It then sets the icon, title and
 * reward text from that choice and from the scene or the two inspector flags. DownloadButton opens
 * the store page for the chosen package, logs analytics, grants the reward and appends the package
 * to DownloadedGamesID so it is skipped next time. The dialog leaves by moving to the next level
 * when an EndScreen object exists, and otherwise by destroying itself.
 */
using SmartLocalization;
using UnityEngine;
using lannebex.domain;
using Fabric.Answers;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class HintBonusPanelManager : MonoBehaviour
{

    public GameObject titleText;
    public GameObject description1Text;
    public GameObject iconImage;
    /// <summary>
    /// Indexed by SetupPromoGraphics in that method's fixed case order, so it needs at least six
    /// sprites arranged in that order.
    /// </summary>
    public Sprite[] iconSprites;

    /// <summary>
    /// Set in the inspector to force one reward type whatever the scene.
    /// </summary>
    public bool showInstantHintBonusDialog;
    public bool showPhotoHintBonusDialog;

    private Text titleTextText;
    private Text description1TextText;
    /// <summary>
    /// Package id of the game being promoted. It is null when every candidate is excluded, and it
    /// feeds the icon, title, store link, analytics and saved list.
    /// </summary>
    private string currentPromoID;
    /// <summary>
    /// Purchase id naming the reward. It stays null outside the scenes and flags that set it, and
    /// then DownloadButton grants nothing and records nothing.
    /// </summary>
    private string itemID;
    /// <summary>
    /// Set when an object named EndScreen exists on wake. It decides whether leaving moves to the
    /// next level or only destroys the panel.
    /// </summary>
    private bool isEndscreenDialog;


    void Awake()
    {
        if (GameObject.Find("EndScreen") != null)
        {
            isEndscreenDialog = true;
        }
        AppController.IgnoreClicking(false);

        List<string> promoList = null;

        // The saved list is comma-separated. An absent key reads as an empty string, which splits
        // into one empty entry that matches no package.
        string[] downloadedApps = PlayerPrefs.GetString("DownloadedGamesID").Split(new char[] { ',' });

        // Both candidate lists hold the same six packages, and only the first two swap places, so
        // the scene with build index 7 offers a different game first.
        if(SceneManager.GetActiveScene().buildIndex == 7)
        {
            promoList = new List<string>(new string[] { "com.zenvozo.hiddenobjectgames.loveromance", "com.zenvozo.hiddenobjectsfairytale.beauty", "com.zenvozo.holmes", "com.zenvozo.hiddenobjectadventure.aroundtheworld", "com.zenvozo.zombies", "com.zenvozo.timetrap" });

        }
        else
        {
            promoList = new List<string>(new string[] { "com.zenvozo.hiddenobjectsfairytale.beauty", "com.zenvozo.hiddenobjectgames.loveromance", "com.zenvozo.holmes", "com.zenvozo.hiddenobjectadventure.aroundtheworld", "com.zenvozo.zombies", "com.zenvozo.timetrap" });
        }

        // List.Remove drops only the first match and ignores ids not in the list, so repeated or
        // foreign entries in the saved string do no harm.
        foreach (string app in downloadedApps) promoList.Remove(app);

        // Walks the list in order and stops at the first package that is not installed. If every
        // one is installed, or the list is empty, currentPromoID ends null. Example: with the
        // first candidate installed and the second not, the loop clears the first and keeps the
        // second.
        for (int i = 0; i < promoList.Count; i++)
        {
            currentPromoID = promoList[i];
            if (IsAppInstalled(currentPromoID))
            {
                currentPromoID = null;
            }
            else break;
        }

        // Runs before the null check. With a null id no case matches, so the icon keeps its
        // inspector sprite.
        SetupPromoGraphics();

        // Nothing is left to promote, so the dialog leaves the same way DownloadButton ends.
        if (currentPromoID == null)
        {
            if (isEndscreenDialog)
            {
                NoButton();
            }
            else
            {
                CloseButton();
            }
        }
            
        titleTextText = titleText.GetComponent<Text>();
        description1TextText = description1Text.GetComponent<Text>();


        // The scene build index picks the default reward: 4 gives the instant hint and 7 the
        // preview hint pack. Scene 14 only sets a general download text with no reward, unless a
        // flag below sets one.
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            itemID = NortevikPurchasing.IapId_FastHint;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 7)
        {
            itemID = NortevikPurchasing.IapId_PreviewHintPack;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 14)
        {
            description1TextText.text = LanguageController.Instance.GetString("Have you enjoyed the game? Do not leave us! Download our new hit and have fun");
        }

        // With a null id, GetCurrentGameName falls back to its default key.
        titleTextText.text = LanguageController.Instance.GetString(GetCurrentGameName());


        // Checked after the scene switch so the flags override it. If both are set, the instant
        // hint wins because it is tested first.
        if(showInstantHintBonusDialog)
        {
            itemID = NortevikPurchasing.IapId_FastHint;
        }
        else if(showPhotoHintBonusDialog)
        {
            itemID = NortevikPurchasing.IapId_PreviewHintPack;
        }


        // The reward text follows the final itemID, and it replaces the scene-14 text whenever a
        // reward applies.
        if (itemID == NortevikPurchasing.IapId_FastHint)
        {
            description1TextText.text = LanguageController.Instance.GetString("Just now! Download our new hit and get Instant Hint as a reward");
        }
        else if (itemID == NortevikPurchasing.IapId_PreviewHintPack)
        {
            description1TextText.text = LanguageController.Instance.GetString("Just now! Download our new hit and get 10 x Preview Hints as a reward");
        }


    }

    /// <summary>
    /// Without a network it only shows an error dialog and grants nothing. In every case the dialog
    /// then leaves the same way Awake does when nothing is left to promote.
    /// </summary>
    public void DownloadButton()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("TIMETRAP ShopResiser : Network Not Reachable");
            AppController.Instance.DisplayDialog("Error", "No Internet connection!");
        }
        else
        {
           
            // The store link depends on the Android sub-platform, and the two Amazon variants
            // share one scheme. Any other sub-platform leaves the string empty, so nothing opens
            // and no reward is given.
            string promoUrl = string.Empty;

            if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay))
            {
                promoUrl = "market://details?id=" + currentPromoID;
            }
            else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps))
            {
                promoUrl = "samsungapps://ProductDetail/" + currentPromoID;
            }
            else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.Amazon))
            {
                promoUrl = "amzn://apps/android?p=" + currentPromoID;
            }
            else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.AmazonUnderground))
            {
                promoUrl = "amzn://apps/android?p=" + currentPromoID;
            }

            if (!string.IsNullOrEmpty(promoUrl))
            {
                NortevikUtils.NortevikDebugOut("Open rate url: " + promoUrl);
                Application.OpenURL(promoUrl);

                // The click is logged to both Unity Analytics and Answers with the package id
                // before the reward is granted.
                string strAnalytics = "Click in NewPromo";
                Dictionary<string, object> anParams = new Dictionary<string, object>();
                anParams.Add("game", currentPromoID);
                Analytics.CustomEvent(strAnalytics, anParams);



                string eventName = "Open PhotoHintBonus dialog";
                Dictionary<string, object> attributes = new Dictionary<string, object>();
                attributes.Add("GameID", currentPromoID);

                Answers.LogCustom(eventName, attributes);

                // A reward is given only for one of the two known item ids. The package id is
                // appended to the existing list after a comma, and a first download writes the id
                // alone.
                if (itemID == NortevikPurchasing.IapId_FastHint)
                {
                    // When an object at Hint/timer exists, the hint block timer and all
                    // GameButtonsPanel coroutines are stopped before FeatureFastHint is turned on.
                    if (GameObject.Find("Hint/timer") != null)
                    {
                        GameButtonsPanel.Instance.StopsHintBlockTimer();
                        GameButtonsPanel.Instance.StopAllCoroutines();
                    }
                    AppController.Instance.nortevikPlayer.FeatureFastHint = true;

                    if (PlayerPrefs.HasKey("DownloadedGamesID"))
                    {
                        PlayerPrefs.SetString("DownloadedGamesID", PlayerPrefs.GetString("DownloadedGamesID") + "," + currentPromoID);
                    }
                    else
                    {
                        PlayerPrefs.SetString("DownloadedGamesID", currentPromoID);
                    }


                }
                else if (itemID == NortevikPurchasing.IapId_PreviewHintPack)
                {
                    if (PlayerPrefs.HasKey("DownloadedGamesID"))
                    {
                        PlayerPrefs.SetString("DownloadedGamesID", PlayerPrefs.GetString("DownloadedGamesID") + "," + currentPromoID);
                    }
                    else
                    {
                        PlayerPrefs.SetString("DownloadedGamesID", currentPromoID);
                    }

                    // This path saves the id before adding 10 preview hints, while the instant
                    // hint path sets its flag first; both record the id in the same way.
                    AppController.Instance.nortevikPlayer.AddPreviewHint(10);
                }

            }
            else
            {
                NortevikUtils.NortevikDebugOut("ERROR:: no url to open");
            }


        }

        if (isEndscreenDialog)
        {
            NoButton();
        }
        else
        {
            CloseButton();
        }

    }

    /// <summary>
    /// Maps a package id to a Windows Store product link. Any id not listed returns an empty
    /// string.
    /// </summary>
    private string GetPromoUrl(string currentPromoID)
    {
        string ret = string.Empty;
        switch (currentPromoID)
        {

            case "com.zenvozo.timetrap":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_1";
                break;

            case "com.zenvozo.holmes":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_2";
                break;

            case "com.zenvozo.zombies":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_3";
                break;

            case "com.zenvozo.hiddenobjectgames.loveromance":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_4";
                break;

            case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_5";
                break;

            case "com.zenvozo.hiddenobjectsfairytale.beauty":
                ret = "ms-windows-store://pdp/?productid=STORE_PRODUCT_ID_6";
                break;

        }
        return ret;
    }


    /// <summary>
    /// Same mapping for Mac App Store links. The extra package listed here maps explicitly to an
    /// empty string, as unknown ids do.
    /// </summary>
    private string GetPromoUrlForMacOS(string currentPromoID)
    {
        string ret = string.Empty;
        switch (currentPromoID)
        {

            case "com.zenvozo.timetrap":
                ret = "https://itunes.apple.com/us/app/time-trap-hidden-objects-game/idAPP_STORE_ID_1?mt=12";
                break;

            case "com.zenvozo.holmes":
                ret = "https://itunes.apple.com/us/app/detective-sherlock-holmes-hidden-object-games/idAPP_STORE_ID_2?mt=12";
                break;

            case "com.zenvozo.zombies":
                ret = "https://itunes.apple.com/us/app/hidden-objects-zombies-escape/idAPP_STORE_ID_3?mt=12";
                break;

            case "com.zenvozo.hiddenobjectgames.loveromance":
                ret = "https://itunes.apple.com/us/app/romance-hidden-object-games/idAPP_STORE_ID_4?mt=12";
                break;

            case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
                ret = "https://itunes.apple.com/us/app/around-the-world-in-80-days/idAPP_STORE_ID_5?mt=12";
                break;

            case "com.zenvozo.hiddenobjectsfairytale.beauty":
                ret = "https://itunes.apple.com/us/app/beauty-and-the-beast-game/idAPP_STORE_ID_6?mt=12";
                break;

            case "com.zenvozo.hiddenitems.alicethroughthelookingglass":
                ret = string.Empty;
                break;

        }
        return ret;
    }

    /// <summary>
    /// The sprite index follows this case order, not the order of the candidate list. An unknown or
    /// null id leaves the current sprite.
    /// </summary>
    void SetupPromoGraphics()
    {
        switch (currentPromoID)
        {

            case "com.zenvozo.hiddenobjectgames.loveromance":
                iconImage.GetComponent<Image>().sprite = iconSprites[0];
                break;

            case "com.zenvozo.holmes":
                iconImage.GetComponent<Image>().sprite = iconSprites[1];
                break;

            case "com.zenvozo.zombies":
                iconImage.GetComponent<Image>().sprite = iconSprites[2];
                break;

            case "com.zenvozo.timetrap":
                iconImage.GetComponent<Image>().sprite = iconSprites[3];
                break;

            case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
                iconImage.GetComponent<Image>().sprite = iconSprites[4];
                break;

            case "com.zenvozo.hiddenobjectsfairytale.beauty":
                iconImage.GetComponent<Image>().sprite = iconSprites[5];
                break;

        }
    }

    /// <summary>
    /// Returns a localization key, not a display name. Unknown or null ids fall back to the key of
    /// the first case.
    /// </summary>
    string GetCurrentGameName()
    {
        switch (currentPromoID)
        {

            case "com.zenvozo.hiddenobjectgames.loveromance":
                return "nortevik_name_CH";

            case "com.zenvozo.holmes":
                return "nortevik_name_JH";

            case "com.zenvozo.zombies":
                return "nortevik_name_HZ";
            case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
                return "nortevik_name_AW";

            case "com.zenvozo.timetrap":
                return "nortevik_name_TT";

            case "com.zenvozo.hiddenobjectsfairytale.beauty":
                return "nortevik_name_BB";

        }

        return "nortevik_name_CH";

    }

    /// <summary>
    /// Asks the Android PackageManager for the package's launch intent. A null intent, or an
    /// exception from that lookup, counts as not installed. It goes through the Java bridge from
    /// the current Unity activity.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {

            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false;
        else
            return true;

    }


    /// <summary>
    /// Loads the next scene by build index through AppController, and is used when the dialog sits
    /// on the end screen.
    /// </summary>
    public void NoButton()
    {
        NortevikUtils.NortevikDebugOut("TIMETRAP GameButtonsPanel : Next");
        AppController.Instance.MoveToLevel(SceneManager.GetActiveScene().buildIndex + 1, false);
    }



    /// <summary>
    /// When the current scene is the last in build settings it also loads MainMenu, then destroys
    /// the panel object.
    /// </summary>
    public void CloseButton()
    {
        NortevikUtils.NortevikDebugOut("TIMETRAP GameButtonsPanel : Next");
        AppController.IgnoreClicking(false);

        if (SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings - 1)
        {
            SceneManager.LoadScene("MainMenu");
        }

        Destroy(this.gameObject);
    }
}
