using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

// Does Unity's part for the game: the levels of the build, the scene contents each load asks for, the prefabs and
// data assets, and the frame loop. Boot() loads level 0 (the start scene); its PLIntro then loads the main menu.
public static class GameHost
{
    public const float FrameDelta = 1f / 60f;

    // Level 0: the start scene; 1: the main menu (PLGlobal.MainMenuLevelID); any other index: a sector scene.
    public const int LevelCount = 128;

    public static void Boot()
    {
        Boot(Path.Combine(AppContext.BaseDirectory, "Resources"));
    }

    public static void Boot(string resourcesFolder)
    {
        Engine.FrameDelta = FrameDelta;
        Engine.ResourcesFolder = resourcesFolder;
        string[] names = new string[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            names[i] = i == 0 ? "Start" : i == 1 ? "MainMenu" : "Sector" + i;
        }
        Engine.SceneNames = names;
        SetUpInputAxes();
        Engine.BuildingAssets = true;
        try
        {
            Prefabs.Register();
        }
        finally
        {
            Engine.BuildingAssets = false;
        }
        Engine.SceneBuilder = Scenes.Build;
        Engine.Floor = Prefabs.Floor;
        Application.LoadLevel(0);
    }

    // Runs frames until Application.Quit has taken effect (the frame that ends after the call sends
    // OnApplicationQuit, also when the call came between frames), or at most `frames` frames (no limit when negative).
    public static void Run(int frames)
    {
        while (frames != 0)
        {
            Engine.Run(1);
            if (frames > 0)
            {
                frames--;
            }
            if (Engine.QuitRequested)
            {
                break;
            }
        }
    }

    // The input axes the game reads: each must exist, as in Unity's input settings (all at rest).
    static void SetUpInputAxes()
    {
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        for (int axis = 0; axis < 10; axis++)
        {
            for (int joystick = 0; joystick < 4; joystick++)
            {
                Engine.SetAxis("joy_" + joystick + "_axis_" + axis, 0f);
            }
            Engine.SetAxis("mouse_axis_" + axis, 0f);
        }
    }
}
