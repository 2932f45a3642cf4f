/*
 * Builds menu UI from a list of command objects. Each DBM_Command subclass describes one image,
 * text, input field or button by Rect, color and pivot, and creates its Unity objects on demand.
 * PLUIDynamicBasicMenu keeps the commands that other code adds. Each frame while visible, it
 * creates elements for new commands, calls Activate on every command and destroys elements whose
 * command was removed. The input field and button commands clone prefabs from the menu's static
 * Instance, so that menu must have run Awake before they are built.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

/// <summary>
/// Shared layout data: Rect.position becomes the anchored position, and Rect.width and Rect.height
/// give the size.
/// </summary>
public class DBM_Command
{
    public Rect Rect;
    public Vector2 Pivot = new Vector2(0.5f, 0.5f);

    public Color Color;
    /// <summary>
    /// Set by CreateElement; it stays null until the menu's Update first builds the element.
    /// </summary>
    public UICommandElement element;

    /// <summary>
    /// Per-frame hook that the menu calls after the element exists; it is empty here, so a command
    /// that does not override it only builds once.
    /// </summary>
    public virtual void Activate(UICommandElement inElement)
    {
        
    }

    /// <summary>
    /// Creates an empty RectTransform root under parent with an identity local transform and links
    /// command and element both ways; subclasses call this first and hang their component under
    /// Root.
    /// </summary>
    public virtual UICommandElement CreateElement(Transform parent)
    {
        UICommandElement element = new UICommandElement();
        element.Command = this;
        this.element = element;
        element.Root = new GameObject("UICommandElement", typeof(RectTransform));
        element.Root.transform.SetParent(parent);
        element.Root.transform.localPosition = Vector3.zero;
        element.Root.transform.localRotation = Quaternion.identity;
        element.Root.transform.localScale = Vector3.one;
        return element;
    }
}

public class DBM_Image : DBM_Command
    {
        public Sprite Sprite;
        public Image.Type ImageType;

        public Image Element_Image;

        public DBM_Image(Rect inRect, Color inColor, Sprite inSprite, Image.Type inType = Image.Type.Sliced)
        {
            this.Rect = inRect;
            this.Color = inColor;
            this.Sprite = inSprite;
            this.ImageType = inType;
        }

        public override UICommandElement CreateElement(Transform parent)
        {
            UICommandElement element = base.CreateElement(parent);
           
            GameObject obj = new GameObject("image", typeof(Image));
            Image image = obj.GetComponent<Image>();
            this.Element_Image = image;
            image.sprite = this.Sprite;
            image.color = this.Color;
            image.type = this.ImageType;
            image.transform.SetParent(element.Root.transform);
            image.transform.localPosition = Vector3.zero;
            image.transform.localRotation = Quaternion.identity;
            image.transform.localScale = Vector3.one;
            // e.g. Rect (10, -20, 200, 40) gives a 200 by 40 image anchored at (10, -20), placed
            // about Pivot.
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Rect.width);
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Rect.height);
            image.rectTransform.anchoredPosition = Rect.position;                // Local Position
            image.rectTransform.pivot = Pivot;
            return element;
        }
    }

    public class DBM_Text : DBM_Command
    {
        public string Content;
        public int FontSize;
        public TextAnchor TextAlignment;
        public bool ResizeForBestFit;

        public Text Element_Label;

        public DBM_Text(Rect inRect, Color inColor, string inContent, int inFontSize, TextAnchor inAlignment = TextAnchor.MiddleCenter, bool resizeForBestFit = false)
        {
            this.Rect = inRect;
            this.Color = inColor;
            this.Content = inContent;
            this.FontSize = inFontSize;
            this.TextAlignment = inAlignment;
            this.ResizeForBestFit = resizeForBestFit;
        }
        public override UICommandElement CreateElement(Transform parent)
        {
            UICommandElement element = base.CreateElement(parent);

            GameObject obj = new GameObject("label", typeof(Text));
            Text text = obj.GetComponent<Text>();
            this.Element_Label = text;
            // Relies on PLGlobal.Instance existing when the element is built.
            text.font = PLGlobal.Instance.MainFont;
            text.fontSize = this.FontSize;
            text.text = this.Content;
            text.alignment = this.TextAlignment;
            text.color = this.Color;
            // With best fit on, the text shrinks between 8 and FontSize to fit the rect and never
            // grows past the requested size.
            text.resizeTextForBestFit = this.ResizeForBestFit;
            text.resizeTextMaxSize = this.FontSize;
            text.resizeTextMinSize = 8;
            text.transform.SetParent(element.Root.transform);
            text.transform.localPosition = Vector3.zero;
            text.transform.localRotation = Quaternion.identity;
            text.transform.localScale = Vector3.one;
            text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Rect.width);
            text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Rect.height);
            text.rectTransform.anchoredPosition = Rect.position;                // Local Position
            text.rectTransform.pivot = Pivot;
            return element;
        }
    }

    public class DBM_InputField : DBM_Command
    {
        public InputField Field;

        public DBM_InputField(Rect inRect)
        {
            this.Rect = inRect;
        }

        public override UICommandElement CreateElement(Transform parent)
        {
            UICommandElement element = base.CreateElement(parent);

            // The clone is forced active below in case the source prefab is inactive.
            GameObject obj = UnityEngine.Object.Instantiate(PLUIDynamicBasicMenu.Instance.DBM_InputField_Prefab);
            InputField field = obj.GetComponent<InputField>();
            Field = field;
            field.gameObject.SetActive(true);
            field.transform.SetParent(element.Root.transform);
            field.transform.localPosition = Vector3.zero;
            field.transform.localRotation = Quaternion.identity;
            field.transform.localScale = Vector3.one;

            field.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Rect.width);
            field.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Rect.height);
            field.GetComponent<RectTransform>().anchoredPosition = Rect.position;                // Local Position
            field.GetComponent<RectTransform>().pivot = Pivot;
            return element;
        }
    }

    public class DBM_Button : DBM_Command
    {
        public string ButtonText;
        public ButtonClick ClickAction;
        public ColorBlock Colors;

        public Button Button;
        public Text Label;

        public DBM_Button(Rect inRect, Color inColor, string inButtonText, ButtonClick inClickAction, ColorBlock inColors)
        {
            this.Rect = inRect;
            this.Color = inColor;
            this.ButtonText = inButtonText;
            this.ClickAction = inClickAction;
            this.Colors = inColors;
        }

        public override UICommandElement CreateElement(Transform parent)
        {
            UICommandElement element = base.CreateElement(parent);

            // Awake deactivates the button prefab, so the clone starts inactive and is activated
            // only after its listener is wired.
            GameObject obj = UnityEngine.Object.Instantiate(PLUIDynamicBasicMenu.Instance.DBM_Button_Prefab);
            Button button = obj.GetComponent<Button>();
            // The lambda reads ClickAction at click time, so reassigning the field later changes
            // what a click runs.
            button.onClick.AddListener(() => {
                this.ClickAction();
            });
            this.Button = button;
            button.gameObject.SetActive(true);
            button.transform.SetParent(element.Root.transform);
            button.transform.localPosition = Vector3.zero;
            button.transform.localRotation = Quaternion.identity;
            button.transform.localScale = Vector3.one;
            button.colors = this.Colors;


            button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Rect.width);
            button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Rect.height);
            button.GetComponent<RectTransform>().anchoredPosition = Rect.position;                // Local Position
            button.GetComponent<RectTransform>().pivot = Pivot;

            // The first Text in the clone's hierarchy becomes the label.
            Text text = obj.GetComponentInChildren<Text>();            
            text.text = ButtonText;
            this.Label = text;
            return element;
        }
    }

/// <summary>
/// Pairs a command with the root built for it; a null Root marks the element for removal in the
/// menu's Update.
/// </summary>
public class UICommandElement
{
    public DBM_Command Command;

    public GameObject Root;
}

public class PLUIDynamicBasicMenu : PLUIMenu
{
    public static PLUIDynamicBasicMenu Instance;
    /// <summary>
    /// Commands is the set that should be shown, and CommandElements is what has been built; Update
    /// reconciles the two.
    /// </summary>
    private List<DBM_Command> Commands = new List<DBM_Command>();
    private List<UICommandElement> CommandElements = new List<UICommandElement>();

    public GameObject DBM_Button_Prefab;
    public ColorBlock DefaultButtonColorBlock, DefaultButtonColorBlock_Muted;

    public GameObject DBM_InputField_Prefab;

    public Sprite TabMenuFill, TabMenuOutline;

    /// <summary>
    /// Only empties the list; existing elements are destroyed on the next Update that runs while
    /// Visuals is active.
    /// </summary>
    public void ClearCommands()
    {
        Commands.Clear();
    }

    public void AddCommand(DBM_Command inCommand)
    {
        Commands.Add(inCommand);
    }

    public void RemoveCommand(DBM_Command inCommand)
    {
        // Removes by reference, because no command class here overrides Equals.
        Commands.Remove(inCommand);
    }

    /// <summary>
    /// Linear search, so each Update does work proportional to commands times elements.
    /// </summary>
    UICommandElement GetElementForCommand(DBM_Command command)
    {
        foreach (UICommandElement element in CommandElements)
        {
            if (element.Command == command)
            {
                return element;
            }
        }
        return null;
    }

    protected override void Update()
    {
        base.Update();
        if (Visuals.activeSelf)
        {
            // When the selection is outside the menu, each built button's root is selected in
            // turn, so the last one wins; the exact type test skips subclasses, and a command has
            // no element on the frame it is added.
            if (Commands.Count > 0 && !PLInput.Instance.ValidSelectedGameObject(Visuals.transform))
            {
                foreach (DBM_Command command in Commands)
                {
                    if (command.GetType() == typeof(DBM_Button))
                    {
                        if (command.element != null)
                        {
                            PLInput.Instance.SetSelectedGameObject(command.element.Root, 5f);
                        }
                    }
                }
            }

            // Builds elements for commands that have none, then calls Activate on every command,
            // old or new, each frame.
            foreach (DBM_Command command in Commands)
            {
                UICommandElement element = GetElementForCommand(command);
                if (element == null)
                {
                    element = command.CreateElement(Visuals.transform);
                    CommandElements.Add(element);
                }
                command.Activate(element);
            }

            // Root is nulled instead of removing the entry, since removing would break this
            // running foreach; RemoveAll below then drops the marked entries.
            foreach (UICommandElement element in CommandElements)
            {
                if (!Commands.Contains(element.Command))
                {
                    UnityEngine.Object.Destroy(element.Root);
                    element.Root = null;
                }
            }
            CommandElements.RemoveAll((UICommandElement item) =>
            {
                return item.Root == null;
            });
        }
    }

    void Awake()
    {
        Instance = this;
        // Hides the template itself; CreateElement activates each clone.
        DBM_Button_Prefab.SetActive(false);

        // Both blocks start from a default ColorBlock with the same colors; only colorMultiplier
        // differs, 1 against 0.75, so muted buttons scale every tint by three quarters.
        DefaultButtonColorBlock = new ColorBlock();
        DefaultButtonColorBlock.normalColor = Color.grey;
        DefaultButtonColorBlock.highlightedColor = Color.white;
        DefaultButtonColorBlock.disabledColor = Color.grey * 0.5f;
        DefaultButtonColorBlock.pressedColor = Color.white;
        DefaultButtonColorBlock.colorMultiplier = 1f;

        DefaultButtonColorBlock_Muted = new ColorBlock();
        DefaultButtonColorBlock_Muted.normalColor = Color.grey;
        DefaultButtonColorBlock_Muted.highlightedColor = Color.white;
        DefaultButtonColorBlock_Muted.disabledColor = Color.grey * 0.5f;
        DefaultButtonColorBlock_Muted.pressedColor = Color.white;
        DefaultButtonColorBlock_Muted.colorMultiplier = 0.75f;
    }
}
