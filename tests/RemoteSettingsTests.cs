/*
 * Checks the values TAGsManager serves, first from built-in defaults and then from a
 * TagManager.txt file read at start-up.
 */
using System.IO;
using lannebex.domain;
using UnityEngine;
using Xunit;

public class RemoteSettingsTests : GameTest
{
    [Fact]
    public void DefaultsServeTheStoreRateUrl()
    {
        Host.LoadFirstScene();
        Host.Frame();
        TAGsManager tags = AppController.Instance.TAGsManager;
        Assert.Equal("2", tags.getTAGsValue(TAGsManager.feature_ScenesBetweenADs));
        // The rate URL is built from the store scheme plus Application.identifier; an unknown key
        // returns null.
        Assert.Equal("market://details?id=" + Application.identifier, tags.getTAGsValue(TAGsManager.feature_RateURL));
        Assert.Null(tags.getTAGsValue("no_key"));
    }

    [Fact]
    public void LoadedValueWinsUnlessMarkedDefault()
    {
        // Lines are key=value; the first marks the file as loaded, and the value "=default=" keeps
        // the built-in value. Reset drops the singleton so the new file is read.
        File.WriteAllText("TagManager.txt", "TAGs_IS_LOADED=true\nfeature_ScenesBetweenADs=4\nfeature_RateURL==default=\n");
        GTM_Singleton<TagManagerObject>.Reset();
        Host.LoadFirstScene();
        // Set before the frame, so the default rate URL uses this sub-platform's scheme.
        AppController.Instance.subPlatform = AndroidSubPlatform.Amazon;
        Host.Frame();
        TAGsManager tags = AppController.Instance.TAGsManager;
        Assert.Equal("4", tags.getTAGsValue(TAGsManager.feature_ScenesBetweenADs));
        Assert.Equal("amzn://apps/android?p=" + Application.identifier, tags.getTAGsValue(TAGsManager.feature_RateURL));
    }
}
