/*
 * Extension methods for UI Text and Image. SetText fills a Text with a localized string looked up
 * by ID. Show and Hide start a one-second DOTween alpha fade and return the tweener. InVisiable
 * and Visiable set alpha to 0 or 1 at once. Each method first calls DOComplete, which jumps any
 * running tweens on that component to their end, so an older fade can't overwrite the new value.
 * The overloads that take a bool set raycastTarget at once, before any fade, so an image being
 * hidden can stop catching clicks right away.
 */
using DG.Tweening;
using UnityEngine.UI;

public static class Extension
{
    public static void SetText(this Text Text, LanguageID LanguageID)
    {
        Text.text = LanguageManager.Instance.GetString(LanguageID);
    }

    public static void SetText(this Text Text, string ID)
    {
        Text.text = LanguageManager.Instance.GetString(ID);
    }


    public static Tweener Show(this Image Image)
    {
        Image.DOComplete();

        // Fades from whatever alpha the image has now to 1 over one second. A half-faded image
        // still takes the full second.
        return Image.DOFade(1, 1);
    }

    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete();

        return Image.DOFade(0, 1);
    }

    public static Tweener Show(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();

        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1, 1);
    }

    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();

        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(0, 1);
    }

    public static void InVisiable(this Image Image)
    {
        Image.DOComplete();

        // Color is a struct, so it is copied, changed and assigned back. Only alpha changes and
        // the RGB values are kept.
        var color = Image.color;
        color.a = 0;
        Image.color = color;
    }

    public static void InVisiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();

        var color = Image.color;
        color.a = 0;
        Image.color = color;

        Image.raycastTarget = RaycastTarget;
    }

    public static void Visiable(this Image Image)
    {
        Image.DOComplete();

        var color = Image.color;
        color.a = 1;
        Image.color = color;
    }

    public static void Visiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();

        var color = Image.color;
        color.a = 1;
        Image.color = color;

        Image.raycastTarget = RaycastTarget;
    }

    public static Tweener Show(this Text Text)
    {
        Text.DOComplete();

        return Text.DOFade(1, 1);
    }

    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete();

        return Text.DOFade(0, 1);
    }

    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();

        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1, 1);
    }

    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();

        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0, 1);
    }

    public static void InVisiable(this Text Text)
    {
        Text.DOComplete();

        var color = Text.color;
        color.a = 0;
        Text.color = color;
    }

    public static void Visiable(this Text Text)
    {
        Text.DOComplete();

        var color = Text.color;
        color.a = 1;
        Text.color = color;
    }

    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete();

        // Over 0.5 seconds, DOText replaces the text with a check mark, with rich text on and
        // scrambled characters of all kinds shown during the change.
        return Text.DOText("✓", 0.5f, true, ScrambleMode.All);
    }
}
