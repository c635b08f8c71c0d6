/*
 * Builds a level's item objects from an XML layout and is run from the inspector's context menu.
 * It reads the file named by nameXML under the project's Art/Levels folder. For each item element
 * it clones the template under the canvas, places it from the top-left using the rect coordinates,
 * loads its sprite from Resources and records the clone in items. Nothing happens if the file does
 * not exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class GenerationItems : MonoBehaviour
{
    public static GenerationItems Instance;
    public GameObject tmp;
    public GameObject canvas;
    public List<GameObject> items;

    private GameLogicFind gamelogicFind;
    private Vector3 posPlayer;
    private Vector3 posEnemy;
    private Vector2 posObj;
    public string nameXML;
    private string savesPath;
    private string nameImg;
    private string str;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        gamelogicFind = GameLogicFind.Instance;

    }

    [ContextMenu("Generate")]
    public void GenItms()
    {
        savesPath = Application.dataPath;
        savesPath += "/Art/Levels/";

        savesPath = savesPath + nameXML + ".xml";

        if (File.Exists(savesPath))
        {

            using (FileStream file = File.Open(savesPath, FileMode.Open))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external references in the file are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(file);
                XmlNodeList item = doc.GetElementsByTagName("item");


                foreach (XmlNode node in item)
                {
                    XmlNodeList nodeChild = node.ChildNodes;

                    foreach (XmlNode child in nodeChild)
                    {

                        if (child.Name == "image")
                        {
                            // nameImg and posObj are fields, so an item lacking an image or rect
                            // element reuses the previous item's values.
                            nameImg = child.Attributes["path"].Value;
                        }

                        if (child.Name == "rect")
                        {
                            posObj.x = int.Parse(child.Attributes["x"].Value);
                            // Y is negated because the anchor and pivot are the top-left corner,
                            // where UI y runs upward; int.Parse throws on non-integer text.
                            posObj.y = -int.Parse(child.Attributes["y"].Value);
                        }

                    }

                    GameObject clone = Instantiate(tmp, posObj, Quaternion.identity);
                    clone.transform.SetParent(canvas.transform);



                    RectTransform rt = clone.GetComponent<RectTransform>();
                    rt.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    rt.anchorMax = new Vector2(0, 1);
                    rt.anchorMin = new Vector2(0, 1);
                    rt.pivot = new Vector2(0, 1);

                    // Set after parenting, since SetParent keeps the world position by default;
                    // this places the clone relative to the canvas.
                    rt.localPosition = posObj;

                    // E.g. the path "door.png" becomes "door", loaded from Images/<nameXML>/door
                    // under Resources.
                    nameImg = nameImg.Replace(".png", string.Empty);
                    nameImg = nameImg.Replace(".xml", string.Empty);

                    NortevikUtils.NortevikDebugOut( Resources.Load<Sprite>("Images/" + nameXML + "/" + nameImg));

                    clone.name = nameImg;
                    clone.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/" + nameXML + "/" + nameImg);
               
                    clone.GetComponent<Image>().SetNativeSize();

                    items.Add(clone);

                }
            }
        }
    }
}
