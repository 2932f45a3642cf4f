using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The update list and voice chat from the start, against the update server's stand-in (stubs/UpdateServer/serve,
// copied beside the tests, on a free port): the "UpdatesURL" option points the game's update request at it; its list
// fills the main menu's updates and the voice servers. Then the first-start question answered "enable", a region
// chosen, and the voice-chat manager runs its client-library path against the region's listed server (the library's
// stand-in: every call succeeds, no device is opened).
public class VoiceChatTests
{
    [Fact]
    public void UpdateListFromTheServerAndVoiceChatStartedAgainstTheRegionsServer()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "UpdateServer");
        ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(folder, "serve")) { RedirectStandardOutput = true };
        using (Process server = Process.Start(start))
        {
            try
            {
                using (var run = new GameRun())
                {
                    string port = Regex.Match(server.StandardOutput.ReadLine(), @"port (\d+)").Groups[1].Value;
                    File.WriteAllText(run.PathOf("settings.xml"), "<playerInfo><StringOptions><UpdatesURL>http://127.0.0.1:" + port
                        + "/updates.xml</UpdatesURL></StringOptions></playerInfo>");
                    run.Frames(2);
                    PLMainMenu menu = PLNetworkManager.Instance.MainMenu;
                    Assert.True(run.RunUntil(() => { Thread.Sleep(10); return menu.m_Updates.Count > 0; }, 1000));
                    Assert.Equal(new[] { "Update 2", "Update 1" }, menu.m_Updates.Select(u => u.Name));
                    Assert.Equal(new[] { "Voice chat servers for every region", "Patch notes on the main menu" }, menu.m_Updates[0].Features);
                    Assert.Equal(new[] { "Region choice kept between starts" }, menu.m_Updates[0].Fixes);
                    Assert.Equal(new[] { "First release" }, menu.m_Updates[1].Features);
                    Assert.Equal(new[] { "Crew list order" }, menu.m_Updates[1].Fixes);
                    // The next update's time is the listed one shifted 20 hours.
                    Assert.Equal(new DateTime(2030, 1, 1, 20, 0, 0), menu.NextUpdateDateTime);
                    Assert.Equal("Update 3", menu.NextUpdateName);
                    Assert.Equal(new[] { "us", "eu", "jp", "asia", "au" }, PLNetworkManager.Instance.AllVCSs.Select(v => v.regionName));
                    Assert.All(PLNetworkManager.Instance.AllVCSs, v => Assert.Equal("127.0.0.1", v.IP));

                    InGame.ClickDBM(run, "ENABLE\nIn-Game Voice Chat");
                    InGame.ClickDBM(run, "Europe");
                    PLVoiceChatManager manager = PLVoiceChatManager.Instance;
                    Assert.True(run.RunUntil(() => manager.GetIsFullyStarted(), 60 * 5));
                    // The identity is kept for the server the connection went to: the listed one.
                    Assert.NotEqual(string.Empty, PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("TS_Identity_127.0.0.1"));
                    // On past the main-menu scene's load and the manager's 5-second device and channel refreshes.
                    run.Frames(60 * 12);
                    Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
                    Assert.True(manager.GetIsFullyStarted());
                    Assert.Empty(run.Errors);
                }
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
