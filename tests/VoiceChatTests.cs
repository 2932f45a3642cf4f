using UnityEngine;
using Xunit;

// J85 voice chat: the first-start question answered "enable", a region chosen, then the voice-chat manager runs its
// client-library path (the library's stand-in: every call succeeds, no device is opened and there is no server).
public class VoiceChatTests
{
    [Fact]
    public void EnabledVoiceChatStartsTheClientWithAnIdentityKeptForTheServer()
    {
        using (var run = new GameRun())
        {
            run.Frames(2);
            InGame.ClickDBM(run, "ENABLE\nIn-Game Voice Chat");
            InGame.ClickDBM(run, "Europe");
            // The region's voice server comes from J15's update list (a "vs" line: region, ip, resID), whose URL is a
            // placeholder: the entry is given as that list gives it.
            PLNetworkManager.Instance.AllVCSs.Add(new VoiceChatServer { regionName = "eu", IP = "10.0.0.5", RestartCount = 0 });

            PLVoiceChatManager manager = PLVoiceChatManager.Instance;
            Assert.True(run.RunUntil(() => manager.GetIsFullyStarted(), 60 * 5));
            // On past the main-menu scene's load and the manager's 5-second device and channel refreshes.
            run.Frames(60 * 12);

            Assert.Equal(PLGlobal.MainMenuLevelID, Application.loadedLevel);
            Assert.NotEqual(string.Empty, manager.IdentityString);
            Assert.Equal(manager.IdentityString, PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("TS_Identity_10.0.0.5"));
            // The update step fetched the client ID that players are matched by.
            Assert.NotEqual(0, manager.clientID);
            Assert.Empty(run.Errors);
        }
    }
}
