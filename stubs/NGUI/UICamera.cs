// Stand-in for NGUI's UICamera: sends the game's widgets the OnHover/OnPress/OnClick messages of mouse input.
using UnityEngine;

// Nothing is rendered or ray-cast here: the start (host) or a test says which widget's GameObject
// the pointer is over or clicks, and the messages go to it by SendMessage as NGUI sends them.
public class UICamera : MonoBehaviour
{
    // The GameObject the pointer is over (last given to Hover), or null.
    public static GameObject hoveredObject;

    // Sends funcName(obj) to every script on go; a receiver may take no parameter. No receiver is fine.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // Moves the pointer onto go (null: off every widget): OnHover(false) to the old object, OnHover(true) to go.
    public static void Hover(GameObject go)
    {
        if (hoveredObject == go) return;
        Notify(hoveredObject, "OnHover", false);
        hoveredObject = go;
        Notify(go, "OnHover", true);
    }

    // A full click on go: the pointer moves onto it, then OnPress(true), OnPress(false) and OnClick.
    public static void Click(GameObject go)
    {
        Hover(go);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }
}
