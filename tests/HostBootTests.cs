using System.IO;
using UnityEngine;
using Xunit;

// Boots the host in a temporary working directory and checks that the main menu is up with no exception logged.
public class HostBootTests
{
    [Fact]
    public void BootsToTheMainMenu()
    {
        using (var run = new GameRun())
        {
            // The start scene: PLMainMenu opens its first menu, the region picker on a first start (no saved region);
            // the voice-chat manager's first-start question stacks on it.
            run.Frames(2);
            PLMainMenu menu = PLNetworkManager.Instance.MainMenu;
            Assert.True(menu.ContainsActiveMenuOfType(typeof(PLRegionSelect)));
            Assert.True(PLUIDynamicBasicMenu.Instance.Visuals.activeSelf);
            Assert.True(PLXMLOptionsIO.Instance.HasLoadedFromFile);

            // The intro's 10 s and the loader's fade, then the main-menu scene.
            run.Frames(720);
            Assert.Empty(run.Errors);
            Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
            Assert.True(PLEncounterManager.Instance.IsInPreGame);
            Assert.True(menu.ContainsActiveMenuOfType(typeof(PLRegionSelect)));
            Assert.True(PLUIMainMenu.Instance.MainMenuVisuals.activeSelf);
            Assert.True(File.Exists(run.PathOf("settings.xml")));
        }
    }
}
