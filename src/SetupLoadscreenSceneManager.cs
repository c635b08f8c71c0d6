/*
 * Builds a load screen from XML resources. Start picks a script, either from a location's script
 * attribute in the game map or from a fixed start or final script. It then sizes this
 * RectTransform and the parent's CanvasScaler from the script element. Each object element becomes
 * an instance of one of three prefabs through CreateNewImageAndText. That method turns the
 * element's children into Keypoint lists through CreateKeyPointList and anchors the instance
 * relative to this screen. The created objects go into LoadSceneAnimationController's
 * activeElements before StartAllAnimations is called, so the controller has every element when
 * animation begins.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using lannebex.domain;

public class SetupLoadscreenSceneManager : MonoBehaviour
{
    public GameObject imagePrefab;
    public GameObject textPrefab;
    public GameObject imageWithTextPrefab;

    // Use this for initialization
    void Start()
    {
        string scriptName = string.Empty;

        // The map is read only when LevelToLoad + 1 is below the build scene count and the active
        // scene is not scene 0. Scene 0 gets the start script, and every other case gets the final
        // script.
        if (AppController.Instance.LevelToLoad + 1 < SceneManager.sceneCountInBuildSettings && SceneManager.GetActiveScene().buildIndex != 0)
        {
            // With LevelToLoad 5, this reads the location element at index 3.
            int levelIndex = AppController.Instance.LevelToLoad - 2; // location index in game map

            TextAsset mapTextAsset = (TextAsset)Resources.Load("Images/Map/gamemap", typeof(TextAsset));

            if (null != mapTextAsset)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.LoadXml(mapTextAsset.text);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("In: " + scriptName + " error: " + e.Message);
                }
                XmlNodeList list = xmlDoc.GetElementsByTagName("location"); // locations list from game map xml file

                XmlNode levelNode = list[levelIndex];
                XmlAttribute levelNodeScriptNameAttribute = levelNode.Attributes["script"];
                if (null != levelNodeScriptNameAttribute)
                {
                    // Resources.Load takes paths without an extension, so .xml is removed. Without
                    // the attribute the name stays empty and nothing is built.
                    scriptName = levelNodeScriptNameAttribute.Value.Replace(".xml", string.Empty);
                }
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            scriptName = "Images/Map/StartScript";
        }
        else // last level final screen    
        {
            scriptName = "Images/Map/FinalScript";
        }

        TextAsset textAsset = (TextAsset)Resources.Load(scriptName, typeof(TextAsset));
        // Both a loaded asset and a non-empty name are required; otherwise Start ends without
        // creating or animating anything.
        if (null != textAsset && scriptName != string.Empty)
        {
            Debug.Log("textAsset" + scriptName + " is OK");

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(textAsset.text);
            }
            catch (Exception e)
            {
                Debug.LogError("In: " + scriptName + " error: " + e.Message);
            }

            List<GameObject > gameObjectList = new List<GameObject >();
            XmlAttribute xmlAttr;

            // initialize the script
            XmlNodeList list = xmlDoc.GetElementsByTagName("script");
            // Only the first script element is read, and its width and height act as the design
            // resolution.
            XmlNode xmlNode = list[0];
            if (null != xmlNode)
            {
                float height = 0.0f;
                float width = 0.0f;

                xmlAttr = xmlNode.Attributes["width"];
                if (null != xmlAttr)
                {
                    width = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                xmlAttr = xmlNode.Attributes["height"];
                if (null != xmlAttr)
                {
                    height = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                }

                // Sizing applies only when both values are non-zero. The anchored position is
                // minus half the width and plus half the height: 1280x720 gives (-640, 360). The
                // parent must carry a CanvasScaler, which receives the same size as its reference
                // resolution.
                if (width != 0 & height != 0)
                {
                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                    gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-width / 2, height / 2);
                    gameObject.transform.parent.gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(width, height);
                }
            }

            // initialize objects
            list = xmlDoc.GetElementsByTagName("object");
            // The attributes choose the prefab: image and text give type 2, image alone gives 0
            // and text alone gives 1. An element with neither is skipped.
            foreach (XmlNode node in list)
            {
                xmlAttr = node.Attributes["image"];
                if (null != xmlAttr)
                {
                    xmlAttr = node.Attributes["text"];
                    if (null != xmlAttr)
                    {
                        GameObject go = CreateNewImageAndText(node, 2); // image with text
                        gameObjectList.Add(go);
                    }
                    else
                    {
                        GameObject go = CreateNewImageAndText(node, 0); // image
                        gameObjectList.Add(go);
                    }
                }
                else
                {
                    xmlAttr = node.Attributes["text"];
                    if (null != xmlAttr)
                    {
                        GameObject go = CreateNewImageAndText(node, 1); // text
                        gameObjectList.Add(go);
                    }
                }
            }

            // set the list of object that should be closed at the end of scene
            GetComponent<LoadSceneAnimationController>().activeElements.AddRange(gameObjectList);

            // begin animation
            GetComponent<LoadSceneAnimationController>().StartAllAnimations();
        }
    }

    // type: 0 - image, 1 - text, 2 - image with text
    GameObject CreateNewImageAndText(XmlNode currentXmlNode, int type)
    {
        // Absent x, y, width and height stay 0. Below, absent alpha and scale fall back to the
        // sentinel -1, and an absent font size falls back to 24.
        float x = 0, y = 0, scale = 0, alpha = 0, width = 0, height = 0;

        int fontSize = 0;
        string spriteName = string.Empty;
        string textKey = string.Empty;
        string textColor = string.Empty;

        GameObject go = null;

        XmlAttribute xmlAttr = currentXmlNode.Attributes["x"];
        if (null != xmlAttr)
        {
            x = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        xmlAttr = currentXmlNode.Attributes["y"];
        if (null != xmlAttr)
        {
            y = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        xmlAttr = currentXmlNode.Attributes["width"];
        if (null != xmlAttr)
        {
            width = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        xmlAttr = currentXmlNode.Attributes["height"];
        if (null != xmlAttr)
        {
            height = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        xmlAttr = currentXmlNode.Attributes["alpha"];
        if (null != xmlAttr)
        {
            alpha = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        else
        {
            alpha = -1;
        }
        xmlAttr = currentXmlNode.Attributes["scale"];
        if (null != xmlAttr)
        {
            scale = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        else
        {
            scale = -1;
        }

        xmlAttr = currentXmlNode.Attributes["fontsize"];
        if (null != xmlAttr)
        {
            // Int32.Parse throws on a value such as 24.5, so fontsize must be a whole number.
            fontSize = Int32.Parse(xmlAttr.Value);
        }
        else
        {
            fontSize = 24;
        }

        xmlAttr = currentXmlNode.Attributes["image"];
        if (null != xmlAttr)
        {
            // Resources.Load<Sprite> expects a path without an extension, so Images/Map/door.png
            // becomes Images/Map/door and its folders are kept.
            spriteName = xmlAttr.Value.Replace(".png", string.Empty).Replace(".jpg", string.Empty);
        }

        xmlAttr = currentXmlNode.Attributes["text"];
        if (null != xmlAttr)
        {
            // Folders and the extension are dropped, so a/b/title.txt gives the localization key
            // title.
            textKey = Path.GetFileNameWithoutExtension(xmlAttr.Value);
        }

        xmlAttr = currentXmlNode.Attributes["textcolor"];
        if (null != xmlAttr)
        {
            // The colour string goes through the same trimming before TryParseHtmlString reads it.
            textColor = Path.GetFileNameWithoutExtension(xmlAttr.Value);
        }

        // create position
        Vector3 pos = new Vector3(x, -y, 0);

        // The y from XML grows downwards, so it was negated into pos. The type must be 0, 1 or 2,
        // or no instance is created.
        if (type == 0)
        {
            go = Instantiate(imagePrefab, pos, Quaternion.identity, transform);
        }
        if (type == 1)
        {
            go = Instantiate(textPrefab, pos, Quaternion.identity, transform);
        }
        if (type == 2)
        {
            go = Instantiate(imageWithTextPrefab, pos, Quaternion.identity, transform);
        }

        //get rectTransform
        RectTransform rectTransform = go.GetComponent<RectTransform>();

        // The keypoint chain starts from pos, so a keypoint that gives only one coordinate takes
        // the other from the object's own position.
        go.GetComponent<LoadscreenImageAndTextManager>().startPosition = pos;
        go.GetComponent<LoadscreenImageAndTextManager>().keypointsList.AddRange(CreateKeyPointList(currentXmlNode, pos));

        if (type == 0)
        {
            // The object is named after the last path segment, so Images/Map/door gives door.
            go.name = spriteName.Split('/')[spriteName.Split('/').Length - 1];
            go.GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteName);

            // Without an alpha attribute the prefab's image colour is kept. SetNativeSize sizes
            // the rect to the sprite, and an explicit width and height below can override that.
            if (alpha != -1)
            {
                go.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
            }

            go.GetComponent<Image>().SetNativeSize();
            go.GetComponent<LoadscreenImageAndTextManager>().isImage = true;
        }

        if (type == 1)
        {
            go.name = textKey;

            Color c = Color.black;

            ColorUtility.TryParseHtmlString(textColor, out c);

            // When no alpha attribute is given, the text is made fully opaque while the parsed RGB
            // is kept.
            if (alpha != -1)
            {
                c = new Color(c.r, c.g, c.b, alpha);
            }
            else
            {
                c = new Color(c.r,c.g,c.b,1);
            }
            go.GetComponent<Text>().color = c;
            // The fontsize value caps the best-fit text size.
            go.GetComponent<Text>().resizeTextMaxSize = fontSize;

            go.GetComponent<Text>().text = LanguageController.Instance.GetString(textKey);
            go.GetComponent<LoadscreenImageAndTextManager>().isText = true;
        }

        // Type 2 puts the image on the root object. Colour, size cap and localized string go to
        // the child Text held in textGO.
        if (type == 2)
        {
            go.name = spriteName.Split('/')[spriteName.Split('/').Length - 1];
            go.GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteName);

            if (alpha != -1)
            {
                go.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
            }

            go.GetComponent<Image>().SetNativeSize();

            Color c = Color.black;

            ColorUtility.TryParseHtmlString(textColor, out c);

            if (alpha != -1)
            {
                c = new Color(c.r, c.g, c.b, alpha);
            }
            else
            {
                c = new Color(c.r, c.g, c.b, 1);
            }

            go.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().color = c;
            go.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().resizeTextMaxSize = fontSize;

            go.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().text = LanguageController.Instance.GetString(textKey);
            go.GetComponent<LoadscreenImageAndTextManager>().isImageWithText = true;
        }

        // Initialize runs after content and flags are set but before the rect layout below.
        go.GetComponent<LoadscreenImageAndTextManager>().Initialize();

        // get loading screen width and height
        float lpScreenWidth = GetComponent<RectTransform>().sizeDelta.x;
        float lpScreenHeight = GetComponent<RectTransform>().sizeDelta.y;

        // The XML width and height replace the prefab or native sprite size only when both are
        // non-zero.
        if (width != 0f && height != 0f)
        {
            rectTransform.sizeDelta = new Vector2(width, height);
        }

        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.localPosition = pos;
        // The anchors span the object's box as fractions of this screen, with y measured up from
        // the bottom. On a 1920x1080 screen, pos (100, -200) with size 300x150 gives anchorMin
        // (0.052, 0.676) and anchorMax (0.208, 0.815).
        rectTransform.anchorMax = new Vector2((pos.x + rectTransform.sizeDelta.x) / lpScreenWidth, ((lpScreenHeight + pos.y) / lpScreenHeight));
        rectTransform.anchorMin = new Vector2((pos.x) / lpScreenWidth, (lpScreenHeight - (-pos.y + rectTransform.sizeDelta.y)) / lpScreenHeight);
        // Zero offsets make the rect match its anchors, so it scales with the screen instead of
        // keeping a pixel size.
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);

        // A missing scale attribute resets the scale to 1.
        if (scale != -1)
        {
            rectTransform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
        }

        return go;
    }

    /// <summary>
    /// Turns each child element into a Keypoint in document order and skips non-element nodes such
    /// as comments and whitespace. keypointOrderIndex numbers only time-based keypoints, starting
    /// at 1. commonKeypointTime is the running total that turns absolute times into deltas.
    /// </summary>
    List<Keypoint> CreateKeyPointList(XmlNode currentXmlNode, Vector3 lastPosition)
    {
        int keypointOrderIndex = 0;
        float commonKeypointTime = 0f;

        List<Keypoint> keypoints = new List<Keypoint>();

        foreach (XmlNode node in currentXmlNode.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }

            bool isAbsolute = false;
            int orderIndex = 0;

            float t = 0, s = 0, a = 0;
            Vector3 position = Vector3.zero;

            // A dt attribute is a delta added to the running total. It takes precedence over time
            // and leaves the order index at 0.
            XmlAttribute xmlAttr = node.Attributes["dt"];
            if (null != xmlAttr)
            {
                isAbsolute = true;

                t = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                commonKeypointTime += t;
            }
            else
            {
                xmlAttr = node.Attributes["time"];
                if (null != xmlAttr)
                {
                    keypointOrderIndex++;
                    orderIndex = keypointOrderIndex;
                    isAbsolute = false;

                    // A single value is either a wait, which gives t 0, or an absolute time turned
                    // into a delta. Times 1.5 and then 4 give t 1.5 and then 2.5, and the running
                    // total ends at 4.
                    if (xmlAttr.Value.Split(',').Length <= 1)
                    {
                        if (xmlAttr.Value.Contains("wait"))
                        {
                            t = 0;
                        }
                        else
                        {
                            isAbsolute = true;

                            t = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture) - commonKeypointTime;
                            commonKeypointTime += t;
                        }
                    }
                    else
                        if (xmlAttr.Value.Split(',')[1].Contains("#"))
                    {
                        // With comma-separated values the second part is the duration, and a # in
                        // it gives a fixed 30. These keypoints do not advance the running total.
                        t = 30f;
                    }
                    else
                    {
                        t = float.Parse(xmlAttr.Value.Split(',')[1], NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                }
            }

            // Missing scale and alpha become -1, the same sentinel used for objects.
            xmlAttr = node.Attributes["scale"];
            if (null != xmlAttr)
            {
                s = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else
            {
                s = -1;
            }

            xmlAttr = node.Attributes["alpha"];
            if (null != xmlAttr)
            {
                a = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else
            {
                a = -1;
            }

            // getting coordinates
            float x = -1;
            // An x or y written as exactly -1 is treated the same as a missing one.
            xmlAttr = node.Attributes["x"];
            if (null != xmlAttr)
            {
                x = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            float y = -1;
            xmlAttr = node.Attributes["y"];
            if (null != xmlAttr)
            {
                y = float.Parse(xmlAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            // If both coordinates are missing, the position (-1,-1,-1) means no movement. A single
            // missing coordinate keeps the one of the object's last position.
            if (x != -1 || y != -1)
            {
                // The y value is negated like the object position. With lastPosition (100, -50)
                // and only x=200 given, the keypoint is (200, -50), and that point becomes the
                // base for later keypoints.
                position = new Vector3(x != -1 ? x : lastPosition.x, y != -1 ? -y : lastPosition.y, 0);
                lastPosition = position;
            }
            else
            {
                position = new Vector3(-1, -1, -1);
            }

            Keypoint keyPoint = new Keypoint(t, s, a, position, 0, 0, isAbsolute, orderIndex, 0f);

            keypoints.Add(keyPoint);
        }
        return keypoints;
    }
}
