/*
 * Checks the bag, the scene's operation components, the level's DragPanel, panels, pops and locks.
 * Scene nodes are built under a running level and driven by Host pointer calls or by calling their
 * handlers directly. Probe sits on the level's object and records, in order, the messages those
 * components send to the level. Each test starts a fresh game through Open, which replaces the
 * shared static probe. Make builds nodes the way a prefab would hold them, and Slot puts a bag
 * item at a known place so pointer calls can hit it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Added to a level's object: records the operations' messages that reach the level.</summary>
public class Probe : MonoBehaviour
{
    /// <summary>
    /// Filled in arrival order; the tests compare it with exact sequences, so an extra or reordered
    /// message fails them.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    /// <summary>
    /// SendMessage finds these by name, so they can be private; a null parameter concatenates as
    /// empty and records as "Op:".
    /// </summary>
    void Op(string p) => Calls.Add("Op:" + p);
    void Back(string p) => Calls.Add("Back");
    /// <summary>
    /// The name the tests expect when an OperationDrag named "Op" lands in its one target.
    /// </summary>
    void Op0() => Calls.Add("Op0");
    /// <summary>
    /// Expected when that drag misses its target and m_FailedReverse is set.
    /// </summary>
    void OpReverse() => Calls.Add("OpReverse");
    /// <summary>
    /// OperationAnim named "Op" sends this or OpBackward just before the plain "Op" message.
    /// </summary>
    void OpForward() => Calls.Add("OpForward");
    void OpBackward() => Calls.Add("OpBackward");
}

// Jobs: the bag, locks, scene operations, the level's DragPanel, panels and pops.
public class SceneTests
{
    /// <summary>
    /// Static, and replaced by each Open; tests run one at a time under the assembly attribute set
    /// in Harness.
    /// </summary>
    static Probe probe;

    static LevelBase Open(LevelName name)
    {
        // A new save folder and a reset host, so the bag, hints and saves of earlier tests don't
        // carry over.
        Harness.StartGame();
        var level = Harness.StartLevel(name);
        // Added after the level has started, so it records only messages sent from this point on.
        probe = level.gameObject.AddComponent<Probe>();
        return level;
    }

    /// <summary>A scene node as the level's prefab would hold it: a sized RectTransform under `parent`, with T.</summary>
    static T Make<T>(Transform parent, float x, float y, float size = 200) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        var rt = go.AddComponent<RectTransform>();
        // With false the local values are kept, so the anchoredPosition below is relative to the
        // parent.
        rt.SetParent(parent, false);
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(size, size);
        // T is added last; Graphic requires a RectTransform, and one is already on the object.
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The world position, cut to two axes, is the point that the Host pointer calls aim at.
    /// </summary>
    static Vector2 At(Component c) => c.transform.position;

    static BagItem Slot(string item)
    {
        Harness.Bag.GetItem(item);
        // The new slot is taken as the last of m_BusyItems, then given a known size and place so
        // drags can start on it.
        var slot = Harness.Bag.m_BusyItems.Last();
        ((RectTransform)slot.transform).sizeDelta = new Vector2(120, 120);
        ((RectTransform)slot.transform).anchoredPosition = new Vector2(0, -800);
        return slot;
    }

    [Fact]
    public void TheBagGetsSelectsPutsDownUsesDeletesAndClears()
    {
        Open(LevelName.Level5);
        var bag = Harness.Bag;
        bag.GetItem("L5FireCracker");
        var slot = bag.m_BusyItems.Single();
        Assert.True(slot.gameObject.activeSelf && slot.m_Icon.enabled);
        Assert.Equal("L5FireCracker", slot.m_Icon.sprite.name);
        slot.OnPointerClick(null);
        Assert.True(bag.IsSelect("L5FireCracker") && bag.m_SelectedItem == slot);
        // A selected icon is scaled to 1.75, and back to 1 when it is put down.
        Assert.Equal(1.75f, slot.m_Icon.rectTransform.localScale.x);
        slot.OnPointerClick(null);                        // a second tap puts it down
        Assert.Null(bag.m_SelectedItem);
        Assert.Equal(1f, slot.m_Icon.rectTransform.localScale.x);
        slot.OnPointerClick(null);
        // UseItem(false) clears the selection but keeps the item; UseItem() removes the item and
        // hides its slot.
        bag.UseItem(false);
        Assert.True(bag.HasItem("L5FireCracker") && bag.m_SelectedItem == null);
        slot.OnPointerClick(null);
        bag.UseItem();
        Assert.False(bag.HasItem("L5FireCracker") || slot.gameObject.activeSelf);

        bag.GetItem("L5Fan");
        bag.GetItem("L4Mouse");
        Harness.Select("L4Mouse");
        // Deleting the selected item also clears the selection and leaves the other items in
        // place.
        bag.DeleteItem("L4Mouse");
        Assert.False(bag.HasItem("L4Mouse") || bag.IsSelect("L4Mouse"));
        Assert.True(bag.HasItem("L5Fan"));
        // An unknown name logs an error that names it and adds no slot, so L5Fan stays the only
        // item.
        bag.GetItem("NoSuchItem");
        Assert.Contains(Harness.Errors, e => e.Contains("NoSuchItem"));
        Assert.Single(bag.m_BusyItems);

        LevelManager.Instance.CloseLevelNow();            // the level's close empties the bag
        Assert.Empty(bag.m_BusyItems);
        // A slot filled after the clear shows its icon again.
        bag.GetItem("L5Fan");
        Assert.True(bag.m_BusyItems.Single().m_Icon.enabled);
    }

    [Fact]
    public void AnItemDraggedOntoTheOperationThatWantsItRunsItAndElsewhereNothing()
    {
        var level = Open(LevelName.Level5);
        var slot = Slot("L5FireCracker");
        var op = Make<OperationClick>(level.transform, 0, 300);
        op.m_SelectItemName = "L5FireCracker";
        op.m_OperationName = "Op";
        op.m_Parameters = "p";
        // The operation wants the firecracker, sends "Op" with "p", and deletes the item once it
        // runs.
        op.m_DeleteItemNames = new[] { "L5FireCracker" };

        // A drag from the slot to a point away from the operation only selects the item; one frame
        // later no drag is in progress and nothing was sent.
        Host.Drag(At(slot), new Vector2(100, 1800));
        Assert.True(Harness.Bag.IsSelect("L5FireCracker"));
        Harness.Run(0.05f);
        Assert.False(Harness.Bag.m_IsDragItemNow);
        Assert.Empty(probe.Calls);

        // Down, move and one frame are needed before the bag reports an item drag, and the drag
        // icon follows the pointer to (300, 700).
        Host.PointerDown(At(slot));
        Host.PointerMove(new Vector2(300, 700));
        Harness.Run(0.05f);
        Assert.True(Harness.Bag.m_IsDraged && Harness.Bag.m_IsDragItemNow);
        Assert.True(Harness.Bag.m_DragIcon.enabled);
        Assert.Equal(new Vector2(300, 700), (Vector2)Harness.Bag.m_DragIcon.rectTransform.position);
        // Releasing over the operation runs it at once and deletes the item; the drag flags and
        // the icon clear only on the next frame.
        Host.PointerUp(At(op));
        Assert.Equal(new[] { "Op:p" }, probe.Calls);
        Assert.False(Harness.Bag.HasItem("L5FireCracker"));
        Harness.Run(0.05f);
        Assert.False(Harness.Bag.m_IsDraged || Harness.Bag.m_IsDragItemNow || Harness.Bag.m_DragIcon.enabled);
    }

    [Fact]
    public void OperationClickNeedsItsItemSelectedAndCanPassTheTapOn()
    {
        var level = Open(LevelName.Level5);
        // Both operations sit at (0, 300) and op is made second; the first click must reach op,
        // which sends nothing while L5Fan is not selected.
        var back = Make<OperationClick>(level.transform, 0, 300);
        back.m_OperationName = "Back";
        var op = Make<OperationClick>(level.transform, 0, 300);
        op.m_SelectItemName = "L5Fan";
        op.m_OperationName = "Op";
        op.m_GetItemNames = new[] { "L4Mouse" };
        Host.Click(At(op));
        Assert.Empty(probe.Calls);
        // With m_FailedPassEvent the failed tap goes on to back, beneath it, which records "Back".
        op.m_FailedPassEvent = true;
        Host.Click(At(op));
        Assert.Equal(new[] { "Back" }, probe.Calls);
        // Once L5Fan is selected the tap sends "Op" with no parameter and gives L4Mouse from
        // m_GetItemNames.
        Harness.Select("L5Fan");
        Host.Click(At(op));
        Assert.Equal(new[] { "Back", "Op:" }, probe.Calls);
        Assert.True(Harness.Bag.HasItem("L4Mouse"));
        op.OnDrop(new PointerEventData(EventSystem.current));  // a drop without a dragged item does nothing
        Assert.Equal(2, probe.Calls.Count);
    }

    [Fact]
    public void OperationShowHideSetsImagesAndTheLevelsStep()
    {
        var level = Open(LevelName.Level5);
        var op = Make<OperationShowHide>(level.transform, 0, 0);
        var shown = Make<Image>(level.transform, 0, 0);
        var hidden = Make<Image>(level.transform, 0, 0);
        // Shown starts transparent and is not a raycast target; one tap must make it opaque and
        // hittable, and make hidden transparent and unhittable.
        shown.color = new Color(1, 1, 1, 0);
        op.m_Visiable = new[] { shown };
        op.m_InVisiable = op.m_InRaycast = new[] { hidden };
        op.m_Raycast = new[] { shown };
        shown.raycastTarget = false;
        op.m_StepNow = 0;
        op.m_OperationName = "Op";
        op.OnPointerClick(null);
        Assert.Equal(1f, shown.color.a);
        Assert.Equal(0f, hidden.color.a);
        Assert.True(shown.raycastTarget && !hidden.raycastTarget);
        // The tap moves the level's step from op's step 0 to 1 and records the hint for step 0,
        // whose key is "L", the level number, "H" and the step.
        Assert.Equal(1, level.m_StepNow);
        Assert.True(GameDataManager.GetHint("L" + (int)LevelName.Level5 + "H0"));
        Assert.Equal(new[] { "Op:" }, probe.Calls);
    }

    [Fact]
    public void OperationAnimPlaysForwardThenBack()
    {
        var level = Open(LevelName.Level5);
        var op = Make<OperationAnim>(level.transform, 0, 0);
        op.m_Anim = op.GetComponent<Animation>();
        // The clip called door comes from the others asset bundle, so its anim state is looked up
        // by that name.
        op.m_Anim.clip = AssetBundleManager.Instance.LoadAsset<AnimationClip>(AssetBundleNames.others, "door");
        op.m_OperationName = "Op";
        op.OnPointerClick(null);
        // Without m_CanReverse the first tap already sends OpBackward before "Op" and starts the
        // animation.
        Assert.Equal(new[] { "OpBackward", "Op:" }, probe.Calls);
        Assert.True(op.m_Anim.isPlaying);
        // With m_CanReverse set, the taps alternate: speed 1 with OpForward, then -1 with
        // OpBackward.
        op.m_CanReverse = true;
        op.OnPointerClick(null);
        Assert.Equal(1f, op.m_Anim["door"].speed);
        op.OnPointerClick(null);
        Assert.Equal(-1f, op.m_Anim["door"].speed);
        Assert.Equal(new[] { "OpBackward", "Op:", "OpForward", "Op:", "OpBackward", "Op:" }, probe.Calls);
    }

    [Fact]
    public void OperationDragRunsInsideItsTargetAndGoesBackOutside()
    {
        var level = Open(LevelName.Level5);
        var op = Make<OperationDrag>(level.transform, 0, 0, 100);
        var hidden = Make<Image>(level.transform, 500, 500);
        op.m_OperationName = "Op";
        op.m_FailedReverse = true;
        op.m_InVisiable = new[] { hidden };
        op.m_TargetPosMin = new[] { new Vector2(200, 200) };
        // A 100-unit node at (0, 0) with one target box from (200, 200) to (400, 400), and an
        // image far off that a successful drag hides.
        op.m_TargetPosMax = new[] { new Vector2(400, 400) };
        Harness.Run(0.05f);
        var start = At(op);
        // A drag by (500, -500) ends outside the box, so the node returns to (0, 0) and, with
        // m_FailedReverse, OpReverse is sent.
        Host.Drag(start, start + new Vector2(500, -500));
        Assert.Equal(Vector2.zero, ((RectTransform)op.transform).anchoredPosition);
        Assert.Equal(new[] { "OpReverse" }, probe.Calls);
        Host.Drag(start, start + new Vector2(400, 200));  // lands at (300, 300): the drag keeps the size's offset
        Assert.Equal(new Vector2(300, 300), ((RectTransform)op.transform).anchoredPosition);
        Assert.Equal(new[] { "OpReverse", "Op0" }, probe.Calls);
        // Landing in the box sends Op0 and hides the m_InVisiable image.
        Assert.Equal(0f, hidden.color.a);
        op.m_SelectItemName = "L5FireCracker";  // a later drag without the item selected doesn't move it
        Host.Drag(At(op), At(op) + new Vector2(-100, 0));
        Assert.Equal(new Vector2(300, 300), ((RectTransform)op.transform).anchoredPosition);
        Assert.Equal(new[] { "OpReverse", "Op0" }, probe.Calls);
    }

    [Fact]
    public void OperationDragClickAndPlayEffect()
    {
        var level = Open(LevelName.Level5);
        var op = Make<OperationDragClick>(level.transform, 0, 300);
        op.m_OperationName = "Op";
        op.m_Parameters = "x";
        // A click runs "Op" with "x", and a drop with no dragged item adds nothing.
        Host.Click(At(op));
        op.OnDrop(new PointerEventData(EventSystem.current));
        Assert.Equal(new[] { "Op:x" }, probe.Calls);
        // Dragging a bag slot onto it runs it again, since no item is required here.
        Host.Drag(At(Slot("L5Fan")), At(op));
        Assert.Equal(new[] { "Op:x", "Op:x" }, probe.Calls);

        var effect = Make<PlayEffect>(level.transform, 0, 0);
        effect.m_EffectName = "effect_boom";
        // A known effect name plays without error; an unknown one throws an ArgumentException or a
        // subclass, which ThrowsAny accepts.
        effect.OnPointerClick(null);
        effect.m_EffectName = "no_such_sound";
        Assert.ThrowsAny<System.ArgumentException>(() => effect.OnPointerClick(null));
    }

    [Fact]
    public void TheDragPanelMovesWithinItsBounds()
    {
        var level = Open(LevelName.Level5);
        // The level's first child holds its DragPanel.
        var panel = level.transform.GetChild(0).GetComponent<DragPanel>();
        var rt = (RectTransform)panel.transform;
        panel.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(-100, 0) });
        Assert.Equal(-200f, rt.anchoredPosition.x);
        // Huge deltas clamp: m_BoundX.y is the limit going left, m_BoundX.x the limit going right.
        panel.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(-99999, 0) });
        Assert.Equal(panel.m_BoundX.y, rt.anchoredPosition.x);
        panel.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(99999, 0) });
        Assert.Equal(panel.m_BoundX.x, rt.anchoredPosition.x);
        // The move runs over 0.5 s; a drag during it and one after it both leave the panel at
        // -300, so a false second argument keeps dragging off.
        level.MoveDragPanel(-300, false, 0.5f);
        panel.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(-100, 0) });
        Harness.Run(0.6f);
        // Two decimals of precision, since the position comes from a tweened float.
        Assert.Equal(-300f, rt.anchoredPosition.x, 2);
        panel.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(-100, 0) });
        Assert.Equal(-300f, rt.anchoredPosition.x, 2);
        // A move with true is clamped to the bound and leaves dragging on.
        level.MoveDragPanel(-99999, true);
        Harness.Run(0.2f);
        Assert.Equal(panel.m_BoundX.y, rt.anchoredPosition.x, 2);
        Assert.True(panel.m_CanDrag);
    }

    [Fact]
    public void PanelsOpenAndCloseThroughTheDark()
    {
        var level = Open(LevelName.Level5);
        var panel = Make<PanelBase>(level.transform, 0, 0);
        panel.gameObject.SetActive(false);
        panel.m_IsDrakOpenClose[0] = true;   // {true, false}: opens through the dark, closes at once
        // The loading background blocks raycasts at once while the panel stays hidden; the panel
        // shows within 0.6 s, and within another 0.6 s the background is transparent and no longer
        // blocks.
        panel.Btn_Open();
        Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.False(panel.gameObject.activeSelf);
        Harness.Run(0.6f);
        Assert.True(panel.gameObject.activeSelf);
        Harness.Run(0.6f);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.Equal(0f, UIRoot.Instance.m_LoadingBg.color.a, 2);
        // Without the close flag, ClosePanel hides the panel at once.
        LevelManager.Instance.ClosePanel();
        Assert.False(panel.gameObject.activeSelf);

        panel.m_IsDrakOpenClose[0] = false;
        panel.m_IsDrakOpenClose[1] = true;   // {false, true}: opens at once, closes through the dark
        panel.Btn_Open();
        Assert.True(panel.gameObject.activeSelf);
        // With the close flag the panel stays up behind the blocking background and is hidden
        // within 0.6 s.
        LevelManager.Instance.ClosePanel();
        Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.True(panel.gameObject.activeSelf);
        Harness.Run(0.6f);
        Assert.False(panel.gameObject.activeSelf);

        // A panel with default flags opens and is closed by CloseAllPanel.
        var plain = Make<PanelBase>(level.transform, 0, 0);
        plain.Btn_Open();
        LevelManager.Instance.CloseAllPanel();
        Assert.False(plain.gameObject.activeSelf);
    }

    [Fact]
    public void PopsStackOnThePopLayer()
    {
        var level = Open(LevelName.Level5);
        var a = Make<PopBase>(level.transform, 0, 0);
        var b = Make<PopBase>(level.transform, 0, 0);
        b.name = "PopB";
        a.Btn_Open();
        b.Btn_Open();
        // Opening a pop moves it under m_PopPanel and shows that layer.
        Assert.Same(LevelManager.Instance.m_PopPanel, a.transform.parent);
        Assert.True(LevelManager.Instance.m_PopPanel.gameObject.activeSelf);
        // Closing one of two pops keeps the layer up, closing the last one hides it, and
        // CloseAllPop closes the remaining pop and the layer.
        b.Btn_Close();
        Assert.False(b.gameObject.activeSelf);
        Assert.True(a.gameObject.activeSelf && LevelManager.Instance.m_PopPanel.gameObject.activeSelf);
        a.Btn_Close();
        Assert.False(LevelManager.Instance.m_PopPanel.gameObject.activeSelf);
        b.Btn_Open();
        LevelManager.Instance.CloseAllPop();
        Assert.False(b.gameObject.activeSelf || LevelManager.Instance.m_PopPanel.gameObject.activeSelf);
    }

    static L3Phone OpenPhone()
    {
        Open(LevelName.Level3);
        Harness.Bag.GetItem("L3Phone");
        // Tapping a BagPop item opens its pop instead of selecting the item.
        Harness.Bag.m_BusyItems.Single().OnPointerClick(null);   // a BagPop item opens its pop
        var pops = LevelManager.Instance.m_PopPanel;
        // The phone is taken to be the pop layer's last child.
        var phone = pops.GetChild(pops.childCount - 1).GetComponent<L3Phone>();
        Assert.True(phone.gameObject.activeInHierarchy);
        Assert.Null(Harness.Bag.m_SelectedItem);
        return phone;
    }

    static void Press(L3Phone phone, string digits)
    {
        // Each digit picks its trigger by value ('3' - '0' is 3) and invokes the button's onClick
        // directly, skipping the left-button and active checks in Button.OnPointerClick.
        foreach (char d in digits) phone.m_Triggers[d - '0'].GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void ThePhonesRightNumberOpensItAndCallsTheLevel()
    {
        var phone = OpenPhone();
        // The first key opens the lock and sets the caller's name.
        Press(phone, phone.m_Keys[0]);
        Assert.True(phone.m_LockOpend);
        Assert.Equal("KaNoJyo", phone.m_ChName.text);
        Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);   // Level3.PhoneSuccess ran
        Harness.Run(0.6f);
        Assert.False(phone.gameObject.activeSelf);
        Harness.Run(9f);
        // Nine seconds after the phone closes, the level must end lost.
        Assert.True(Harness.Lost);
    }

    [Fact]
    public void AWrongNumberFlashesAndResetsBackDeletesACallFails()
    {
        var phone = OpenPhone();
        // Nines repeated to the first key's length.
        string wrong = new string('9', phone.m_Keys[0].Length);
        Press(phone, "12");
        phone.Btn_Back();
        // Back removes the last digit, and pressing it on an empty display leaves it empty.
        Assert.Equal("1", phone.m_Text.text);
        phone.Btn_Back();
        phone.Btn_Back();
        Assert.Equal("", phone.m_Text.text);
        // A wrong full number must not open the lock; it changes the name and turns the triggers'
        // raycasts off until they return within 1.2 s with the display cleared.
        Press(phone, wrong);
        Assert.False(phone.m_LockOpend);
        Assert.Equal("Naruto", phone.m_ChName.text);
        Assert.False(phone.m_Triggers[0].raycastTarget);
        Harness.Run(1.2f);
        Assert.True(phone.m_Triggers[0].raycastTarget);
        Assert.Equal("", phone.m_Text.text);
        // A call without the right number shows another name; closing the phone hides the pop
        // layer.
        phone.Btn_Call();
        Assert.Equal("Ichigo", phone.m_ChName.text);
        phone.Btn_Close();
        Assert.False(LevelManager.Instance.m_PopPanel.gameObject.activeSelf);
    }

    [Fact]
    public void ALocksWheelsOpenItAtTheirKey()
    {
        var level = Open(LevelName.Level5);
        var go = new GameObject("Lock");
        go.AddComponent<RectTransform>().SetParent(level.transform, false);
        var wheels = go.AddComponent<LockClickMBase>();
        wheels.m_Text = new[] { Make<Text>(go.transform, 0, 0), Make<Text>(go.transform, 0, 0) };
        wheels.m_Triggers = new[] { Make<Image>(go.transform, 0, 0), Make<Image>(go.transform, 0, 0) };
        foreach (var trigger in wheels.m_Triggers) trigger.gameObject.AddComponent<Button>();
        // Two wheels, with keys "00" and "12"; each trigger's tap turns its own wheel.
        wheels.m_Keys = new[] { "00", "12" };
        wheels.m_OperationName = "Op";
        wheels.m_DeleteItemNames = new[] { "L5Fan" };
        Harness.Bag.GetItem("L5Fan");
        Harness.Run(0.05f);                               // Start inits the lock
        // One tap on each wheel gives no match, so nothing is sent yet.
        wheels.m_Triggers[0].GetComponent<Button>().onClick.Invoke();
        wheels.m_Triggers[1].GetComponent<Button>().onClick.Invoke();
        Assert.Empty(probe.Calls);
        // A second tap on wheel 1 shows "2" and the lock opens: it sends "Op" with "1", deletes
        // L5Fan and turns the first trigger's raycasts off.
        wheels.m_Triggers[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("2", wheels.m_Text[1].text);
        Assert.Equal(new[] { "Op:1" }, probe.Calls);
        Assert.True(wheels.m_LockOpend);
        Assert.False(Harness.Bag.HasItem("L5Fan"));
        Assert.False(wheels.m_Triggers[0].raycastTarget);
    }
}
