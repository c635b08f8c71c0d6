/*
 * Tests two drag mechanics. A picked item (TransNeedEl with PickItem) follows the mouse. Dropped
 * while the key reports an entered element, it swaps the lock's sprite and ends the level; a miss
 * sends it back to its panel slot. TransformKeys objects are dropped on PlaceKeysController slots
 * by calling the pointer enter and exit handlers by hand, and the tests check which slot holds
 * which key and where each key ends up. Some behaviour depends on the active scene's name, which
 * Named sets.
 */
using System.Threading;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DragTests : GameTest
{
    TransNeedEl item;
    KeyElController key;
    GameObject slot, ui, pos1, pos2;
    TransformKeys key1, key2;

    /// <summary>A build list whose scene 1 has the given name and the test's objects.</summary>
    static void Named(string name)
    {
        Host.SetScenes(("Start", () => { Scenes.Common(); Scenes.AppControllerObject(); }),
            (name, () => { Scenes.Common(); Scenes.Content(1); }));
    }

    void Lock()
    {
        Scenes.Make("GameLogic", null, typeof(GameLogicFind));
        // TransitionNext starts disabled so a test can check that a miss leaves it off.
        Scenes.Make("GameController", null, typeof(TransitionNext)).GetComponent<TransitionNext>().enabled = false;
        key = Scenes.Make("Key", null, typeof(KeyElController)).GetComponent<KeyElController>();
        // The key sits at (500, 500), the point the first test drags the item to.
        key.transform.position = new Vector3(500, 500, 0);
        GameObject panel = Scenes.Make("ItemPanel", null);
        Scenes.Make("Slot0", panel.transform);
        slot = Scenes.Make("Slot1", panel.transform);
        item = Scenes.Make("Item", null, typeof(Image), typeof(PickItem), typeof(TransNeedEl)).GetComponent<TransNeedEl>();
        // This 100 by 60 size is what gives the (-50, 30) offset checked in Drag.
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 60);
        item.GetComponent<PickItem>().itemPanel = panel.transform;
        // With index 1, a miss returns the item to Slot1.
        item.index = 1;
        item.locks = Scenes.Make("Lock", null, typeof(Image)).transform;
        item.locku = new Sprite { name = "unlocked" };
    }

    void Drag(Vector3 mouse)
    {
        GameLogicFind.Instance.isNullItems = true;
        item.OnMouseDown();
        Host.SetMouse(mouse);
        Host.Frame();
        // The item sits half its size left of and above the mouse: a mouse at (550, 470) puts it
        // at (500, 500), the key's position.
        Assert.Equal(mouse + new Vector3(-50, 30, 0), item.transform.position);
    }

    [Fact]
    public void KeyDroppedOnTheLockEndsTheLevelAndMovesOnWithAnAd()
    {
        LoadScene(3, Lock);
        // With one scene played since the last ad, finishing this level shows an ad.
        AppController.Instance.ScenesPlayedFromLastAD = 1;
        Drag(new Vector3(550, 470, 0));
        key.ElmenentEnter();
        item.OnMouseUp();
        Assert.Equal("unlocked", item.locks.GetComponent<Image>().sprite.name);
        Assert.True(GameLogicFind.Instance.isEndGame);
        // Polls frames with a 1 ms sleep each until the LoadScreen scene is active, capturing the
        // log meanwhile.
        string log = Output(() => Assert.True(RunUntil(() => { Thread.Sleep(1); return SceneManager.GetActiveScene().name == "LoadScreen"; })));
        Assert.Contains("AD shown", log);
        // Finishing scene 3 records level 4 as the last played level.
        Assert.Equal(4, AppController.Instance.LastPlayedLevel);
    }

    [Fact]
    public void MissInLevel01hiddenSendsTheItemBackToItsSlot()
    {
        Named("Level01hidden");
        LoadScene(1, Lock);
        // The key reports an entered element before the drag, yet the drop far from it clears
        // enter and counts as a miss.
        key.ElmenentEnter();
        Drag(new Vector3(150, 100, 0));
        item.OnMouseUp();
        Assert.False(key.enter);
        // After 0.5 s the return has finished: the item is back under Slot1 at its local origin.
        Host.Run(0.5f);
        Assert.Same(slot.transform, item.transform.parent);
        Assert.Equal(Vector3.zero, item.transform.localPosition);
        Assert.False(GameObject.Find("GameController").GetComponent<TransitionNext>().enabled);
    }

    void Keys()
    {
        // Keys are children of ui; a key sent back returns there, to its startPosKey.
        ui = Scenes.Make("ui", null);
        pos1 = Scenes.Make("pos1", null, typeof(PlaceKeysController));
        pos2 = Scenes.Make("pos2", null, typeof(PlaceKeysController));
        pos1.transform.position = new Vector3(100, 0, 0);
        pos2.transform.position = new Vector3(200, 0, 0);
        key1 = MakeKey("key1", new Vector3(0, 50, 0));
        key2 = MakeKey("key2", new Vector3(0, 100, 0));
    }

    TransformKeys MakeKey(string name, Vector3 start)
    {
        GameObject go = Scenes.Make(name, ui.transform, typeof(CanvasGroup), typeof(TransformKeys));
        go.transform.position = start;
        TransformKeys k = go.GetComponent<TransformKeys>();
        k.cvsGrp = go.GetComponent<CanvasGroup>();
        k.startPosKey = start;
        k.ui = ui;
        return k;
    }

    static GameObject Held(GameObject pos) { return pos.GetComponent<PlaceKeysController>().keyAtThePlace; }

    /// <summary>
    /// Simulates a drag: press, the pointer entering over with null event data, an optional exit
    /// before release, then 0.5 s for the key to move.
    /// </summary>
    static void Drop(TransformKeys key, GameObject over, bool leave = false)
    {
        key.OnMouseDown();
        over.GetComponent<UnityEngine.EventSystems.IPointerEnterHandler>().OnPointerEnter(null);
        // The enter handler records the slot as the key's drop target.
        Assert.Same(over, key.mouseOverPosition);
        if (leave) over.GetComponent<UnityEngine.EventSystems.IPointerExitHandler>().OnPointerExit(null);
        key.OnMouseUp();
        Host.Run(0.5f);
    }

    static void AtPlace(TransformKeys key, GameObject place, Vector3 position)
    {
        Assert.Same(place.transform, key.transform.parent);
        Assert.Equal(position, key.transform.position);
    }

    [Fact]
    public void KeysTakeFreeSlotsTheOtherSlotWhenTakenAndGoBackWhenDroppedOutside()
    {
        LoadScene(3, Keys);
        Drop(key1, pos1);
        Assert.Same(key1.gameObject, Held(pos1));
        AtPlace(key1, pos1, pos1.transform.position);
        // pos1 is taken, so key2 goes to the free slot, pos2.
        Drop(key2, pos1);
        Assert.Same(key1.gameObject, Held(pos1));
        Assert.Same(key2.gameObject, Held(pos2));
        AtPlace(key2, pos2, pos2.transform.position);
        // Leaving before release clears the target, so key2 returns to ui at its start and pos2 is
        // freed.
        Drop(key2, pos1, true);
        Assert.Null(key2.mouseOverPosition);
        Assert.Null(Held(pos2));
        AtPlace(key2, ui, key2.startPosKey);
    }

    [Fact]
    public void InFuse02AKeyOnATakenSlotSendsTheOtherKeyBackAndFreesItsSlot()
    {
        // In fuse02, a drop on a taken slot replaces the key that was there.
        Named("fuse02");
        LoadScene(1, Keys);
        Drop(key1, pos1);
        Drop(key2, pos1);
        Assert.Same(key2.gameObject, Held(pos1));
        Assert.Null(Held(pos2));
        Assert.Null(key1.myCurrentPlace);
        AtPlace(key1, ui, key1.startPosKey);
        Assert.Same(pos1.transform, key2.transform.parent);
        Assert.Equal(Vector2.one, key2.GetComponent<RectTransform>().anchorMax);
    }

    [Fact]
    public void AKeyLeavesAnIngredientSlotAndFreesOnlyASlotThatStillHoldsIt()
    {
        LoadScene(3, Keys);
        // bowl is an ingredient slot; key1 goes there first and then leaves it for pos1.
        GameObject bowl = Scenes.Make("bowl", null, typeof(PlaceIngridientsController));
        GameObject pos3 = Scenes.Make("pos3", null, typeof(PlaceKeysController));
        Drop(key1, bowl);
        Drop(key1, pos1);
        Assert.Same(key1.gameObject, Held(pos1));
        AtPlace(key1, pos1, pos1.transform.position);
        Drop(key2, pos3);
        Drop(key1, pos3);
        // Moving key1 on to pos3 frees pos1.
        Assert.Null(Held(pos1));
        Drop(key2, pos2);
        Assert.Same(key1.gameObject, Held(pos3));
        Drop(key2, pos3);
        // key1 going back to its start must not clear pos3, which the next assertion shows holds
        // key2.
        key1.BackToStart();
        Assert.Same(key2.gameObject, Held(pos3));
    }
}
