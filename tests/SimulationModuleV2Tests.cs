/*
 * Checks SimulationModuleV2, driven directly by Play, Stop and SetProgression: its speed factor
 * chosen from track length, the elevation it reports, its simulationEnded event, its effect on the
 * 2D map module, and changing track while playing.
 */
using UnityEngine;
using Xunit;

public class SimulationModuleV2Tests
{
    [Fact]
    public void Play_PicksSpeedFromTrackLength()
    {
        App app = new App(new[] { Vector3.zero, new Vector3(0, 0, 10000) });
        app.V2.SetTrack(app.Node);
        app.V2.Play();
        app.Frames(3);
        Assert.True(app.V2.isPlaying);
        // For this 10000 m track the factor is 2, and 32 m in ten 0.02 s frames is 160 m/s.
        Assert.Equal(2f, app.V2.speedFactor);
        float covered = app.V2.CoveredDistanceInMeters;
        app.Frames(10);
        Assert.Equal(covered + 32f, app.V2.CoveredDistanceInMeters, 2);
    }

    [Fact]
    public void Playback_GivesElevationTurnsOff2DAndRaisesEndedOnlyPastTheEnd()
    {
        App app = new App();
        BaseApplication.GetModule(out Carto2DModule carto);
        // The 2D toggle starts on and locked, so the test can see playback turn 2D off and the end
        // unlock it.
        carto.lToggle.isOn = true;
        carto.lToggle.interactable = false;
        int ended = 0;
        app.V2.simulationEnded += (sender, e) => ended++;
        app.V2.SetTrack(app.Node);
        app.V2.Play();
        app.Frames(3);
        Assert.False(carto.IsDisplaying2D);

        app.V2.SetProgression(0.7f); // 150 m into the 500 m climb of 300 m
        // 150 / 500 of the 300 m rise is 90 m above the 1500 m flat.
        Assert.Equal(1590f, app.V2.CurrentElevation, 1);
        app.V2.SetProgression(1f);
        app.Frames(4);
        Assert.Equal(1, ended);
        Assert.False(app.V2.isPlaying);
        Assert.True(carto.lToggle.interactable);

        app.V2.Play();
        app.Frames(3);
        app.V2.Stop();
        Assert.False(app.V2.isPlaying);
        // Stop does not raise simulationEnded; only running past the end did.
        Assert.Equal(1, ended);
    }

    [Fact]
    public void SetTrack_WhilePlayingUnloadsTheOldTrack_AndATrackWithoutMainStylePlays()
    {
        App app = new App();
        app.V2.SetTrack(app.Node);
        app.V2.Play();
        app.Frames(3);
        Transform oldWalker = app.V2.walker;
        DataNode other = new DataNode { Url = "tracks/other", MapObject = new Track(App.Climb(1f)) };
        other.Behaviour.MainStyle = null;
        app.V2.SetTrack(other);
        Assert.Equal(Track.Mode.UNSELECTED, app.Track.CurrentMode);
        Assert.True(oldWalker == null);

        app.Frames(55); // the camera flies back as on Stop
        app.V2.Play();
        app.Frames(3);
        Assert.True(app.V2.isPlaying);
        // Only one child remains under the module after replaying, so the destroyed walker has
        // left it.
        Assert.Equal(1, app.V2.transform.childCount);
    }
}
