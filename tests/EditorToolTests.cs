/*
 * Covers two helpers: GenerationItems, which builds canvas items from the TestLevel XML, and the
 * per-pointer event data cache of ExtendedStandaloneInputModule.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EditorToolTests : GameTest
{
    [Fact]
    public void GeneratorPlacesTheXmlItemsTopLeftAnchoredNamedAndSizedFromTheirSprites()
    {
        GenerationItems gen = null;
        Host.Build(() =>
        {
            gen = Scenes.Make("Generator", null, typeof(GenerationItems)).GetComponent<GenerationItems>();
            gen.canvas = Scenes.Make("Canvas", null, typeof(Canvas));
        });
        // Each item is made from this prefab, so it carries the Image that receives the sprite.
        gen.tmp = Host.MakePrefab("Item", p => p.AddComponent<Image>());
        gen.nameXML = "TestLevel";
        gen.GenItms();
        // Name, x, y, width and height expected from the TestLevel data; y is negative because
        // positions run down from the top-left anchor.
        var expected = new[] { ("cup", 10, -20, 40, 50), ("key", 120, -40, 24, 60), ("vase", 200, -150, 48, 72) };
        Assert.Equal(3, gen.items.Count);
        for (int i = 0; i < 3; i++)
        {
            var (name, x, y, w, h) = expected[i];
            var rt = (RectTransform)gen.items[i].transform;
            Assert.Equal(name, rt.name);
            Assert.Equal(name, rt.GetComponent<Image>().sprite.name);
            Assert.Same(gen.canvas.transform, rt.parent);
            Assert.Equal(Quaternion.identity, rt.rotation);
            Assert.Equal(new Vector3(x, y, 0), rt.localPosition);
            // Both anchors and the pivot sit at (0, 1), the top-left corner.
            foreach (Vector2 v in new[] { rt.anchorMin, rt.anchorMax, rt.pivot }) Assert.Equal(new Vector2(0, 1), v);
            Assert.Equal(new Vector2(w, h), rt.sizeDelta);
        }
    }

    [Fact]
    public void PointerDataIsCachedPerPointerId()
    {
        LoadScene(1);
        // With no id, the mouse's data is returned, with id kMouseLeftId (-1); repeated calls give
        // the same object.
        PointerEventData mouse = ExtendedStandaloneInputModule.GetPointerEventData();
        Assert.Same(mouse, ExtendedStandaloneInputModule.GetPointerEventData());
        Assert.Equal(PointerInputModule.kMouseLeftId, mouse.pointerId);
        // Each pointer id gets its own object, made on first use and reused after that.
        PointerEventData touch = ExtendedStandaloneInputModule.GetPointerEventData(0);
        Assert.NotSame(mouse, touch);
        Assert.Same(touch, ExtendedStandaloneInputModule.GetPointerEventData(0));
    }
}
