/*
 * Drives SimulationModule as a user would: each test builds a fresh App on the climb track, clicks
 * the profile panel's buttons or drags its slider, runs 0.02 s frames and checks the walker,
 * camera, covered distance and labels. Most numbers follow from 80 m/s at x 1: ten frames are 0.2
 * s, so 16 m. Walking starts only after the camera's flight to the start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SimulationModuleTests
{
    private static float Covered(App app) => app.Sim.GetCoveredDistanceInMeters();

    [Fact]
    public void SetTrack_LoadsOnlySimulableTracksAndShowsPanelWhileSelectedInMenu()
    {
        App app = new App();
        // The false argument makes a track that SetTrack is expected to refuse, leaving it
        // unselected.
        DataNode other = new DataNode { Url = "tracks/other", MapObject = new Track(App.Climb(1), false) };
        app.Sim.SetTrack(other);
        Assert.Equal(Track.Mode.UNSELECTED, other.MapObject.CurrentMode);

        app.Sim.SetTrack(app.Node);
        app.Frames(1);
        Assert.IsType<ProfilElevationScript>(app.Sim.mProfil);
        Assert.Equal(Track.Mode.FPobject, app.Track.CurrentMode);
        Assert.Equal("x 1", app.SpeedLabel);
        Assert.Equal("1500m", app.AltitudeLabel);
        Assert.True(app.Sim.mProfil.gameObject.activeSelf);
        // Selecting another URL in the menu is expected to hide the panel by the next frame, with
        // no call on the module.
        app.Base.MenuMgr.CurrentUrl = other.Url;
        app.Frames(1);
        Assert.False(app.Sim.mProfil.gameObject.activeSelf);
    }

    [Fact]
    public void Play_WaitsForCameraAlignmentThenMovesWalkerWithCameraFollowing()
    {
        App app = new App();
        app.Sim.SetTrack(app.Node);
        app.Click(b => b.PlayButton);
        Assert.False(app.Cam.alignmentCompleted);
        Assert.False(app.Sim.isPlaying);
        app.Frames(55);
        Assert.True(app.Sim.isPlaying);
        Assert.Equal(Track.Mode.FPobject_density, app.Track.CurrentMode);
        Assert.False(app.Sim.mProfil.simuButtons.PlayButton.interactable);
        Assert.Equal(CamMode.FollowTarget, app.Cam.Mode);
        // Aligned 300 m behind the start and raised, looking along the track.
        Assert.InRange(app.Cam.GetPos().z, -310f, -290f);
        Assert.InRange(app.Cam.GetPos().y, 1680f, 1695f);
        // The camera's forward vector points mostly along +z, the direction of the first flat
        // stretch.
        Assert.True((app.Cam.GetRot() * Vector3.forward).z > 0.5f);

        float z = app.Sim.walker.position.z;
        Vector3 cam = app.Cam.GetPos();
        app.Frames(10);
        Assert.Equal(z + 16f, app.Sim.walker.position.z, 2); // 80 m/s for 0.2 s
        Assert.True(app.Cam.GetPos().z > cam.z);
    }

    [Fact]
    public void Pause_HoldsWalkerWhileCameraOrbitsAndPlayResumes()
    {
        App app = new App();
        app.PlayAligned();
        app.Click(b => b.PauseButton);
        float covered = Covered(app);
        Vector3 walker = app.Sim.walker.position;
        // The orbit is expected to keep the camera at this distance from the held walker.
        float radius = Vector3.Distance(app.Cam.GetPos(), walker);
        Vector3 cam = app.Cam.GetPos();
        app.Frames(10);
        Assert.Equal(covered, Covered(app));
        Assert.Equal(CamMode.RotateAround, app.Cam.Mode);
        Assert.NotEqual(cam, app.Cam.GetPos());
        Assert.Equal(radius, Vector3.Distance(app.Cam.GetPos(), walker), 1);

        app.Click(b => b.PlayButton);
        app.Frames(10);
        Assert.Equal(covered + 16f, Covered(app), 2);
    }

    [Fact]
    public void Stop_ResetsTripAndFliesCameraBack_AndPlaybackStopsByItselfPastTheEnd()
    {
        App app = new App();
        // Debug.Log writes to standard output, so a StringWriter takes its place to read the
        // module's log line later.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Vector3 pose = app.Cam.GetPos();
        app.PlayAligned();
        app.Click(b => b.StopButton);
        Assert.False(app.Sim.isPlaying);
        // == null is used instead of Assert.Null because a destroyed object equals null only
        // through the overloaded operator.
        Assert.True(app.Sim.walker == null);
        Assert.Equal(0f, Covered(app));
        Assert.Equal(Track.Mode.FPobject, app.Track.CurrentMode);
        app.Frames(55);
        Assert.Equal(CamMode.Basic, app.Cam.Mode);
        Assert.Equal(pose, app.Cam.GetPos());

        app.PlayAligned();
        // Jumping to the end and running a few frames is expected to stop playback by itself and
        // reset the trip to 0.
        app.Sim.SetProgression(1f);
        app.Frames(4);
        Console.SetOut(console);
        Assert.False(app.Sim.isPlaying);
        Assert.Equal(0f, Covered(app));
        // The log is expected to count this, the second playback in the test, and name the track's
        // URL.
        Assert.Contains("simulation 2 of tracks/climb", log.ToString());
    }

    [Fact]
    public void SpeedButton_DoublesUpToX16ThenWraps()
    {
        App app = new App();
        app.PlayAligned();
        List<string> labels = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            app.Sim.mProfil.SpeedButton.OnPointerClick(null);
            labels.Add(app.SpeedLabel);
        }
        Assert.Equal(new[] { "x 2", "x 4", "x 8", "x 16", "x 1", "x 2" }, labels);
        // Six clicks from x 1 end at x 2, so the next ten frames run at 160 m/s: 32 m.
        float covered = Covered(app);
        app.Frames(10);
        Assert.Equal(covered + 32f, Covered(app), 2);
    }

    [Fact]
    public void SliderDrag_MovesTripToSliderValueAndReleaseResumes()
    {
        App app = new App();
        app.PlayAligned();
        app.Slider.OnPointerDown(null);
        // While the pointer is down, the slider value sets the trip: 0.6 of 4500 m is 2700 m,
        // still on the first flat, so 1500m.
        app.Sim.sliderScript.GetComponent<Slider>().value = 0.6f;
        app.Frames(2);
        Assert.Equal(2700f, Covered(app), 1);
        Assert.Equal("1500m", app.AltitudeLabel);
        Assert.Equal("2.7 Km", app.DistanceLabel);

        app.Slider.OnPointerUp(null);
        app.Frames(10);
        // Releasing resumes at x 1 from 2700 m: 16 m more in ten frames.
        Assert.Equal(2716f, Covered(app), 1);
    }

    [Fact]
    public void SetProgression_ClampsToTheTrack()
    {
        App app = new App();
        app.Sim.SetTrack(app.Node);
        app.Sim.SetProgression(1.3f);
        Assert.Equal(4500f, Covered(app), 1);
        app.Sim.SetProgression(-0.2f);
        Assert.Equal(0f, Covered(app));
    }

    [Fact]
    public void CoveredDistanceAndAltitude_AreInMetresAndShownOnSlider()
    {
        // With scale 2 every coordinate doubles, yet results stay in metres: 0.8 of 4500 m is 3600
        // m, past the climb's end at 3500 m, so 1800m.
        App app = new App(scale: 2f);
        app.Sim.SetTrack(app.Node);
        app.Sim.SetProgression(0.8f);
        app.Frames(1);
        Assert.Equal(3600f, Covered(app), 1);
        Assert.Equal(3.6f, app.Sim.GetCoveredDistanceInKilometers(), 3);
        Assert.Equal(1800f, app.Sim.GetTargetAltitudeInMeters());
        Assert.Equal("1800m", app.AltitudeLabel);
        Assert.Equal("3.6 Km", app.DistanceLabel);
    }

    [Fact]
    public void SetTrackDescending_ReversesAClimbOnlyAndKeepsTrackPoints()
    {
        App app = new App();
        // The third argument asks for descending: the climb is run from its top at 1800 m, while
        // the track's own first point stays at 1500 m.
        app.Sim.SetTrack(app.Node, null, true);
        Assert.Equal(1800f, app.Sim.GetTargetAltitudeInMeters());
        Assert.Equal(1500f, app.Track.Points[0].y);

        Vector3[] down = App.Climb(1);
        System.Array.Reverse(down);
        // A track that already descends is kept as it is and also starts at 1800 m.
        app.Sim.SetTrack(new DataNode { Url = "tracks/down", MapObject = new Track(down) }, null, true);
        Assert.Equal(1800f, app.Sim.GetTargetAltitudeInMeters());
    }

    [Fact]
    public void UnsetTrack_StopsAndHidesEverything_EvenDuringAlignment_AsDoesSelectingAnotherTrack()
    {
        App app = new App();
        app.PlayAligned();
        app.Sim.UnsetTrack(app.Node);
        Assert.Equal(Track.Mode.UNSELECTED, app.Track.CurrentMode);
        Assert.False(app.Sim.isPlaying);
        Assert.True(app.Sim.walker == null);
        Assert.False(app.Sim.gameObject.activeSelf);
        Assert.False(app.Sim.mProfil.gameObject.activeSelf);

        app.Frames(55);
        app.Sim.SetTrack(app.Node);
        app.Click(b => b.PlayButton);
        Vector3 cam = app.Cam.GetPos();
        app.Sim.UnsetTrack(app.Node); // during the camera's alignment
        Assert.True(app.Sim.walker == null);
        // Unsetting during the flight is expected to mark the alignment completed at once.
        Assert.True(app.Cam.alignmentCompleted);
        app.Frames(5);
        Assert.Equal(cam, app.Cam.GetPos()); // the camera stays where it is

        app.PlayAligned();
        DataNode other = new DataNode { Url = "tracks/other", MapObject = new Track(App.Climb(1f)) };
        // This track has no main style, and selecting and playing it must still work.
        other.Behaviour.MainStyle = null;
        app.Base.MenuMgr.CurrentUrl = other.Url;
        app.Sim.SetTrack(other); // while playing
        Assert.Equal(Track.Mode.UNSELECTED, app.Track.CurrentMode);
        Assert.True(app.Sim.walker == null);
        app.Frames(55); // the camera flies back as on Stop
        app.Click(b => b.PlayButton);
        app.Frames(55);
        Assert.True(app.Sim.isPlaying);
    }

    [Fact]
    public void SetMode_InactiveUnloadsTrackAndActiveSwitchesBackOn()
    {
        App app = new App();
        app.Sim.SetTrack(app.Node);
        // SetMode is expected to return true here, and inactive unloads the track as UnsetTrack
        // does.
        Assert.True(app.Sim.SetMode(ModuleModes.inactive));
        Assert.False(app.Sim.gameObject.activeSelf);
        Assert.False(app.Sim.mProfil.gameObject.activeSelf);
        Assert.Equal(Track.Mode.UNSELECTED, app.Track.CurrentMode);
        app.Sim.SetMode(ModuleModes.active);
        Assert.True(app.Sim.gameObject.activeSelf);
    }

    [Fact]
    public void NoElevationSetting_SelectsPanelWithoutCurveThatStillPlays()
    {
        string settings = Path.GetTempFileName();
        // The text after # must not keep the value from being read as true.
        File.WriteAllText(settings, "NoElevation=true # no curve\n");
        App app = new App(settingsFile: settings);
        // The file is deleted right after the App is built, so the settings must be read during
        // construction.
        File.Delete(settings);
        Assert.IsType<ProfilElevationScript_noElevation>(app.Sim.mProfil);
        app.PlayAligned();
        Assert.True(app.Sim.isPlaying);
    }

    [Fact]
    public void UpdateLanguage_SetsCaptionsForTheApplicationLanguage()
    {
        App app = new App();
        Text play = app.Sim.mProfil.simuButtons.PlayButton.transform.GetChild(0).GetComponent<Text>();
        // The default captions are French, and they change to English once UpdateLanguage is
        // called.
        Assert.Equal("Lecture", play.text);
        app.Base.Language = "en";
        app.Sim.UpdateLanguage();
        Assert.Equal("Play", play.text);
    }
}
