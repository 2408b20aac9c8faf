/*
 * Checks the scene's rules and error paths by driving it through Play's command strings (tap,
 * wait, touch, see, lose, send) and asserting on panel alphas, counts of log lines, audio and
 * time. Each test starts from a fresh Player, and Play's Dispose fails the test if any logged line
 * holds "Exception:". Tests that set a static flag restore it in a finally block, because tests
 * run one at a time on shared engine state.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void TimeoutRestartsOnInputAndFiresOnce()
    {
        // The touch resets the idle timer: 57 seconds pass in all, yet no disable is logged,
        // because only 29 seconds follow the last input.
        Run("wait 28", "touch", "wait 29");
        Assert.Equal(0, Logged("QCAR has been disabled"));
        // 29 + 1.5 = 30.5 seconds after the touch, so the timeout fires.
        Run("wait 1.5");
        Assert.Equal(1, Logged("QCAR has been disabled"));
        Assert.Equal(1f, Alpha("QCARTimeout"));
        // Five more idle seconds must not log again, which shows the timeout fires once.
        Run("wait 5");
        Assert.Equal(1, Logged("QCAR has been disabled"));
    }

    [Fact]
    public void TrackingCheckQueuesUntilATargetIsFoundThenFiresOnce()
    {
        ToAR();
        // Both taps come before any target is seen, so nothing opens and the scan frame stays
        // shown.
        Run("tap TrackingCheckButton", "tap TrackingCheckButton", "wait 0.1");
        Assert.Equal(0f, Alpha("Extra"));
        Assert.Equal(1f, Alpha("ScanFrame"));
        Assert.Equal(0, Logged("chooseImageFromCameraRoll"));
        Run("see BatBoard");
        Assert.Equal(1f, Alpha("Extra"));
        Assert.Equal(1, Logged("chooseImageFromCameraRoll"));
        // Losing and refinding the target after the panel closes must not replay the queued
        // message.
        Run("send UIHelper ClosePanelByID Extra", "lose BatBoard", "see BatBoard");
        Assert.Equal(0f, Alpha("Extra"));
        Assert.Equal(1, Logged("chooseImageFromCameraRoll"));

        // BatBoard is tracked again, so a tap acts within 0.1 seconds instead of queuing.
        Run("tap TrackingCheckButton", "wait 0.1");
        Assert.Equal(1f, Alpha("Extra"));
        Assert.Equal(2, Logged("chooseImageFromCameraRoll"));
    }

    [Fact]
    public void TrackingCheckQueuesAMessageAlone()
    {
        // With no panels to open, the message alone must still be queued and sent.
        Get<UIButtonAddon>("TrackingCheckButton").panels = new UIPanelAddon[0];
        ToAR();
        Run("tap TrackingCheckButton", "wait 0.1", "see BatBoard");
        Assert.Equal(1, Logged("chooseImageFromCameraRoll"));
    }

    [Fact]
    public void AOneShotTrackingCheckStopsOnlyItsOwnMessage()
    {
        UIButtonAddon oneShot = Get<UIButtonAddon>("TrackingCheckButton");
        // The clone is made before the flag is set, so it keeps a repeating message.
        GameObject other = (GameObject)Object.Instantiate(oneShot.gameObject);
        oneShot.sendMessageOneShot = true;
        ToAR();
        Run("see BatBoard", "tap TrackingCheckButton", "wait 0.1", "tap TrackingCheckButton", "wait 0.1");
        Assert.Equal(1, Logged("chooseImageFromCameraRoll"));
        // The clone's message still goes out after the one-shot button has stopped.
        other.SendMessage("OnClick");
        Run("wait 0.1");
        Assert.Equal(2, Logged("chooseImageFromCameraRoll"));
    }

    [Fact]
    public void ChildrenMoveToANewTarget()
    {
        // A static flag, reset in finally so later tests see the default.
        CustomTrackableEventHandler.moveChildren = true;
        try
        {
            ToAR();
            // BatPanel stays tracked when BatBoard is lost, so the children move to it after the
            // wait.
            Run("see BatBoard", "see BatPanel", "lose BatBoard", "wait 1.2");
            GameObject batman = player.Find("ARBatman");
            Assert.Same(player.Find("BatPanelTarget").transform, batman.transform.parent);
            Assert.Equal(Vector3.zero, batman.transform.localPosition);
            Assert.True(batman.renderer.enabled);
        }
        finally
        {
            CustomTrackableEventHandler.moveChildren = false;
        }
    }

    [Fact]
    public void NotificationChecksItsArgumentsAndShowsTheButtonsInUse()
    {
        CYTATECNotification dialog = Get<CYTATECNotification>("Notification");
        GameObject listener = player.Find("UIManager");
        // Two titles against one colour row is a mismatch: the dialog must stay hidden and its
        // title unset.
        dialog.Trigger("Alert", "Two titles, one colour set", new[] { "Yes", "No" }, new Color[1, 4], listener);
        Assert.Equal(1, Logged("Please supply the same amount of button titles and color sets"));
        Assert.Equal(0f, Alpha("Notification"));
        Assert.Equal("", Get<UILabel>("Title").text);

        dialog.Trigger("Alert", "One button", new[] { "OK" }, new Color[1, 4], listener);
        Assert.False(player.scene["NoteButton2"].activeSelf);
        // Calling Trigger with no arguments shows the second button again.
        dialog.Trigger();
        Assert.True(player.scene["NoteButton2"].activeSelf);
        Assert.Equal("Answer Button", player.scene["NoteButton1"].name);
    }

    [Fact]
    public void ButtonsDisabledByEnableButtonsIgnoreClicks()
    {
        Run("tap DisableButtonsButton", "tap PauseButton");
        // The disabled button's label dims to 0.5, and its click leaves the time scale at 1.
        Assert.Equal(0.5f, Get<UILabel>("PauseButton Label").alpha);
        Assert.Equal(1f, Time.timeScale);
        Run("tap EnableButtonsButton", "tap PauseButton");
        Assert.Equal(1f, Get<UILabel>("PauseButton Label").alpha);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ResumeRestartsOnlyThePausedSources()
    {
        AudioSource ambient = Get<AudioSource>("VRCamera"), swarm = Get<AudioSource>("BatSwarmAudio");
        Run("tap PauseButton", "wait 1");
        // Time.time is taken while paused; an equal value after another second shows time is
        // frozen.
        float time = Time.time;
        Assert.False(ambient.isPlaying);
        Run("wait 1");
        Assert.Equal(time, Time.time);
        Run("tap PauseButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ambient.isPlaying);
        // The swarm was not playing at pause, so resume must not start it.
        Assert.False(swarm.isPlaying);
    }

    [Fact]
    public void AnEmptyPanelSlotStopsOpeningButNotClosingTheCurrentPanel()
    {
        // A null first slot logs an error and Extra is not opened.
        Get<UIButtonAddon>("OpenPanelsButton").panels = new[] { null, Get<UIPanelAddon>("Extra") };
        Run("tap OpenPanelsButton");
        Assert.Equal(1, Logged("No panel assigned!"));
        Assert.Equal(0f, Alpha("Extra"));

        // A null slot still closes the open panel.
        Get<UIButtonAddon>("CloseCurrentButton").panels = new UIPanelAddon[] { null };
        Run("send UIHelper OpenPanelByID Extra", "tap CloseCurrentButton");
        Assert.Equal(0f, Alpha("Extra"));
    }

    [Fact]
    public void ARIsRefusedOnceDisabled()
    {
        UIManager ui = Get<UIManager>("UIManager");
        // Once AR is disabled, a request for AR mode leaves the scene in VR with AR tracking and
        // AR entry turned off.
        Run("send UIManager DisableARMode x");
        ui.ConfigVRMode(false);
        Run("wait 1.2");
        Assert.True(ui.isVRMode);
        Assert.False(Get<QCARBehaviour>("ARCamera").enabled);
        Assert.False(Get<Collider>("ARInstructionsButton").enabled);
    }
}
