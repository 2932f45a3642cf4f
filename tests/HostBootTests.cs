using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Boots the host in a temporary working directory and checks that the main menu is up with no exception logged.
public class HostBootTests
{
    [Fact]
    public void BootsToTheMainMenu()
    {
        string previous = Directory.GetCurrentDirectory();
        string work = Directory.CreateTempSubdirectory("host-boot-").FullName;
        var log = new List<string>();
        Application.LogCallback record = (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                log.Add(type + ": " + condition + "\n" + stackTrace);
            }
        };
        Application.logMessageReceived += record;
        try
        {
            Directory.SetCurrentDirectory(work);
            Engine.Reset();
            GameHost.Boot();

            // The start scene: PLMainMenu opens its first menu, the region picker on a first start (no saved region);
            // the voice-chat manager's first-start question stacks on it.
            GameHost.Run(2);
            PLMainMenu menu = PLNetworkManager.Instance.MainMenu;
            Assert.True(menu.ContainsActiveMenuOfType(typeof(PLRegionSelect)));
            Assert.True(PLUIDynamicBasicMenu.Instance.Visuals.activeSelf);
            Assert.True(PLXMLOptionsIO.Instance.HasLoadedFromFile);

            // The intro's 10 s and the loader's fade, then the main-menu scene.
            GameHost.Run(720);
            Assert.Empty(log);
            Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
            Assert.True(PLEncounterManager.Instance.IsInPreGame);
            Assert.True(menu.ContainsActiveMenuOfType(typeof(PLRegionSelect)));
            Assert.True(PLUIMainMenu.Instance.MainMenuVisuals.activeSelf);
            Assert.True(File.Exists(Path.Combine(work, "settings.xml")));
        }
        finally
        {
            Application.logMessageReceived -= record;
            Engine.Reset();
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(work, true);
        }
    }
}
