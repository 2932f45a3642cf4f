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
}
