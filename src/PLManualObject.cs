/*
 * Manual pages are built from PLManualObject entries. Each entry creates one DBM command on its
 * first Draw, registers it with PLUIDynamicBasicMenu.Instance, and on later Draw calls only moves
 * and resizes it. Height starts at -1 and is filled in from the drawn element: text from its
 * rendered extents, images from their aspect-scaled size. PLManualCategory pairs a name with its
 * own command.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLManualObject
{
    public virtual void Draw(Rect inRect)
    {
    }

    public DBM_Command Command;

    public PLManualCategory Category;

    /// <summary>
    /// A value of -1 means not yet measured; Draw overwrites it once the element exists.
    /// </summary>
    public float Height = -1f;

    public int LastProcessedFrame;
}

public class PLManualText : PLManualObject
{
    public override void Draw(Rect inRect)
    {
        // The command is created and registered only on the first Draw, and later calls reuse it.
        if (Command == null)
        {
            Command = new DBM_Text(inRect, Color.white, Text, (int)Size, TextAnchor.MiddleCenter, false);
            PLUIDynamicBasicMenu.Instance.AddCommand(Command);
        }

        DBM_Text text = Command as DBM_Text;
        // Font size scales from a base of 12, so a Size of 1.5 gives 18.
        text.FontSize = Mathf.RoundToInt(12f * Size);
        text.Rect = inRect;

        if (text.Element_Label != null)
        {
            text.Element_Label.raycastTarget = false;
            text.Element_Label.rectTransform.localPosition = text.Rect.position;
            // Height comes from the laid-out text, so it stays -1 until the label element has been
            // created.
            Height = text.Element_Label.cachedTextGenerator.rectExtents.height;
        }
    }

    private string Text;

    private float Size;
}

public class PLManualImage : PLManualObject
{
    public PLManualImage(Sprite inImage, PLManualCategory inCategory, float inSize)
    {
        Image = inImage;
        Category = inCategory;
        Size = inSize;
    }

    public override void Draw(Rect inRect)
    {
        // The image never scales above its native width. Height follows the aspect ratio; for
        // example, a 400x200 image in a 300-wide rect gives a Height of 150. The rect height
        // uses the same scaled Height.
        inRect.width = Mathf.Min(inRect.width, Image.rect.width);
        float resolutionScale = Image.rect.width / inRect.width;
        Height = Image.rect.height / resolutionScale;
        inRect.height = Height;

        // As with text, the command is created and registered once, and every later call only
        // updates its rect.
        if (Command == null)
        {
            Command = new DBM_Image(inRect, Color.white, Image, UnityEngine.UI.Image.Type.Simple);
            PLUIDynamicBasicMenu.Instance.AddCommand(Command);
        }

        DBM_Image image = Command as DBM_Image;
        Command.Rect = inRect;

        if (image.Element_Image != null)
        {
            image.Element_Image.rectTransform.localPosition = Command.Rect.position;
            // A top-centre pivot makes Rect.position the top middle of the image, so it extends
            // downward by Height.
            image.Element_Image.rectTransform.pivot = new Vector2(0.5f, 1.0f);
            image.Element_Image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, inRect.width);
            image.Element_Image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, inRect.height);
        }
    }

    private Sprite Image;

    private float Size;
}

public class PLManualCategory
{
    public PLManualCategory(string inName)
    {
        this.Name = inName;
    }

    public string Name;

    public DBM_Command Command;
}
