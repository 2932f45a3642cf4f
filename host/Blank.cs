using UnityEngine;

// Blank placeholders for the art the scene references (the game reads or sets them; nothing is drawn).
public static class Blank
{
    public static Material Material(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    public static Material[] Materials(string name, int count)
    {
        var list = new Material[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Material(name + i);
        }
        return list;
    }

    // A sprite of that size (no pixels).
    public static Sprite Sprite(string name, float width, float height)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    // Textures without pixels, e.g. icons indexed by an ID.
    public static Texture2D[] Textures(string name, int count)
    {
        var list = new Texture2D[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = new Texture2D { name = name + i };
        }
        return list;
    }
}
