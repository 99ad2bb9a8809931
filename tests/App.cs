// Starts the application as the example's host does: the stand-in engine with BaseApplication and
// one track selected in the menu.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal sealed class App
{
    private static readonly string DefaultSettings = Config.SettingsFile;
    public readonly BaseApplication Base;
    public readonly SimulationModule Sim;
    public readonly SimulationModuleV2 V2;
    public readonly DataNode Node;
    public Track Track => Node.MapObject;

    /// <summary>3000 m flat at 1500 m, 500 m climbing 300 m, then 1000 m flat: 4500 m in all.</summary>
    public static Vector3[] Climb(float scale) => new[]
    {
        new Vector3(0, 1500, 0) * scale, new Vector3(0, 1500, 3000) * scale,
        new Vector3(0, 1800, 3400) * scale, new Vector3(0, 1800, 4400) * scale,
    };

    public App(Vector3[] points = null, float scale = 1f, string settingsFile = null)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        Config.SettingsFile = settingsFile ?? DefaultSettings;
        Base = new GameObject("Application").AddComponent<BaseApplication>();
        ((CoordinatesSystem)Base.CoordSystem).Scale = scale;
        Frames(2);
        BaseApplication.GetModule(out Sim);
        BaseApplication.GetModule(out V2);
        Node = new DataNode { Url = "tracks/climb", MapObject = new Track(points ?? Climb(scale)) };
        Base.MenuMgr.CurrentUrl = Node.Url;
    }

    public CameraManager Cam => Base.CameraMgr;
    public void Frames(int count) => EngineHost.RunFrames(count, 0.02f);
    public void Click(Func<SimuButtons, Button> pick) => pick(Sim.mProfil.simuButtons).OnPointerClick(null);
    public string SpeedLabel => Sim.mProfil.SpeedButton.transform.GetChild(0).GetComponent<Text>().text;
    public string AltitudeLabel => GameObject.Find("Altitude").GetComponent<Text>().text;
    public string DistanceLabel => GameObject.Find("Distance").GetComponent<Text>().text;
    public EventTrigger Slider => Sim.sliderScript.GetComponent<EventTrigger>();

    /// <summary>Selects the track, clicks Play and waits out the camera's one-second flight.</summary>
    public void PlayAligned()
    {
        Sim.SetTrack(Node);
        Click(b => b.PlayButton);
        Frames(55);
    }
}
