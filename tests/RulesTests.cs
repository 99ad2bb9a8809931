/*
 * Checks TrackUtils' segment lookup and interpolation on the App.Climb track, then how
 * CameraManager.GoTo moves the camera over frames and sets its mode.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void TrackUtils_FindsSegmentsAndPositionsByFractionOfLength()
    {
        TrackUtils path = new TrackUtils(App.Climb(1));
        Assert.Equal(4500f, path.TotalLength, 2);
        Assert.Equal(0, path.GetSeg(0f));
        // A fraction on a segment boundary gives the segment that starts there; 1 and above give
        // the last one.
        Assert.Equal(1, path.GetSeg(3000f / 4500f));
        Assert.Equal(2, path.GetSeg(1f));
        Assert.Equal(2, path.GetSeg(1.2f));

        Vector3 dir;
        // 3250 m is 250 m into the 500 m climb from (0, 1500, 3000) to (0, 1800, 3400), so halfway
        // at (0, 1650, 3200), with direction (0, 300, 400) / 500.
        Vector3 p = path.GetPosOnTrack(3250f / 4500f, out dir);
        Assert.Equal(new Vector3(0, 1650, 3200), p);
        Assert.Equal(new Vector3(0, 0.6f, 0.8f), dir);
        Assert.Equal(App.Climb(1)[0], path.GetPosOnTrack(-0.5f, out dir));
        Assert.Equal(App.Climb(1)[3], path.GetPosOnTrack(1.5f, out dir));
    }

    [Fact]
    public void CameraGoTo_FliesOverFramesAndSetsModeOnArrival_UnlessAlreadyThere()
    {
        CameraManager cam = new App().Cam;
        cam.GoTo(cam.GetPos(), cam.GetRot(), false, CamMode.RotateAround);
        Assert.True(cam.alignmentCompleted);
        Assert.Equal(CamMode.RotateAround, cam.Mode);

        cam.GoTo(new Vector3(0, 100, 0), Quaternion.identity, false, CamMode.Basic);
        Assert.False(cam.alignmentCompleted);
        // 25 frames of 0.02 s are half the one-second flight, so the camera is expected halfway to
        // (0, 100, 0).
        EngineHost.RunFrames(25, 0.02f);
        Assert.Equal(new Vector3(0, 50, 0), cam.GetPos());
        Assert.False(cam.alignmentCompleted);
        EngineHost.RunFrames(26, 0.02f);
        Assert.True(cam.alignmentCompleted);
        Assert.Equal(CamMode.Basic, cam.Mode);
        Assert.Equal(new Vector3(0, 100, 0), cam.GetPos());

        // With its third argument true, the move is expected to end after a single frame.
        cam.GoTo(Vector3.zero, Quaternion.identity, true, CamMode.FollowTarget);
        Assert.False(cam.alignmentCompleted);
        EngineHost.RunFrames(1, 0.02f);
        Assert.True(cam.alignmentCompleted);
        Assert.Equal(Vector3.zero, cam.GetPos());
        Assert.Equal(CamMode.FollowTarget, cam.Mode);
    }
}
