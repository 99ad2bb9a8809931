// The host of the example: starts the stand-in engine with BaseApplication, loads the track file
// given on the command line, selects it in the menu and plays the typed commands, one a line,
// as the user's clicks and drags.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Seconds of game time per frame, used by every RunFrames call: 50 frames make one second.
const float FrameStep = 0.02f;
// With the invariant culture, float.Parse on the track file and the numbers in the status lines
// use a dot as the decimal separator on any machine.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Each line that is not blank and has no '#' in its first column must hold at least three numbers
// (x y z); extra numbers are ignored.
Vector3[] points = File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
    .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray())
    .Select(v => new Vector3(v[0], v[1], v[2])).ToArray();

BaseApplication app = new GameObject("Application").AddComponent<BaseApplication>();
// Two frames let Start run, and with it each module's Setup, before the modules are fetched below.
EngineHost.RunFrames(2, FrameStep);
// For example, data/alpine.txt gives the url "tracks/alpine".
DataNode node = new DataNode { Url = "tracks/" + Path.GetFileNameWithoutExtension(args[0]), MapObject = new Track(points) };
app.MenuMgr.CurrentUrl = node.Url;
BaseApplication.GetModule(out SimulationModule sim);
BaseApplication.GetModule(out SimulationModuleV2 v2);
v2.simulationEnded += (sender, e) => Console.WriteLine("simulationEnded");
// TotalLength is in scene units and Scale is units per metre, so 2000 units at scale 2 give 1000
// m; only the V1 status line uses it.
float totalMeters = new TrackUtils(points).TotalLength / app.CoordSystem.Scale;
// useV2 picks the module that commands go to; loaded is set by select or descending and cleared by
// v2, so V2 needs its own select.
bool useV2 = false, loaded = false;
// Commands fire these handlers directly with null event data instead of going through input.
SimuButtons buttons = sim.mProfil.simuButtons;
EventTrigger slider = sim.sliderScript.GetComponent<EventTrigger>();
string Caption(Transform t) => t.GetComponent<Text>().text;

string line;
// Commands are read until the input ends.
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // The second word as a float, or 0 when it is missing or not a number: "frames 50" gives 50
    // and "frames x" gives 0.
    float arg = words.Length > 1 && float.TryParse(words[1], out float value) ? value : 0f;
    switch (words[0])
    {
        case "select": if (useV2) v2.SetTrack(node); else sim.SetTrack(node); loaded = true; break;
        // This command always goes to the V1 module, even after v2, and marks the track as loaded.
        case "descending": sim.SetTrack(node, null, true); loaded = true; break;
        // In V1, play, pause and stop click the panel buttons, whose listeners from
        // SimuButtons.Setup call the SimulationModule.
        case "play": if (useV2) v2.Play(); else buttons.PlayButton.OnPointerClick(null); break;
        case "pause": if (useV2) v2.Pause(); else buttons.PauseButton.OnPointerClick(null); break;
        case "stop": if (useV2) v2.Stop(); else buttons.StopButton.OnPointerClick(null); break;
        case "speed": sim.mProfil.SpeedButton.OnPointerClick(null); break;
        // Presses the slider (PointerDown reaches SliderScript.TouchDown through the trigger from
        // ProfilElevationBase.Setup) and moves it while it is held; release sends PointerUp.
        case "drag": slider.OnPointerDown(null); slider.GetComponent<Slider>().value = arg; break;
        case "release": slider.OnPointerUp(null); break;
        case "progress": if (useV2) v2.SetProgression(arg); else sim.SetProgression(arg); break;
        // The cast truncates, so "frames 2.9" runs 2 frames.
        case "frames": EngineHost.RunFrames((int)arg, FrameStep); break;
        case "unset": if (useV2) v2.UnsetTrack(node); else sim.UnsetTrack(node); break;
        // With no second word the language is "en"; only the V1 module is told of the change.
        case "language": app.Language = words.Length > 1 ? words[1] : "en"; sim.UpdateLanguage(); break;
        case "inactive": if (useV2) v2.SetMode(ModuleModes.inactive); else sim.SetMode(ModuleModes.inactive); break;
        case "active": if (useV2) v2.SetMode(ModuleModes.active); else sim.SetMode(ModuleModes.active); break;
        // No command switches back to V1.
        case "v2": useV2 = true; loaded = false; break;
        // continue skips the status line after an unknown command.
        default: Console.WriteLine("unknown command: " + words[0]); continue;
    }
    // In V1 the fraction is covered metres over totalMeters: 250 m of 1000 m prints 0.250.
    if (!loaded)
        Console.WriteLine("no track selected");
    else if (useV2)
        Console.WriteLine($"fraction {v2.animationFrac:0.000} covered {v2.CoveredDistanceInMeters:0}m altitude {v2.CurrentElevation:0}m "
            + $"speed x {v2.speedFactor} camera {app.CameraMgr.Mode} playing {v2.isPlaying}");
    else
        Console.WriteLine($"fraction {sim.GetCoveredDistanceInMeters() / totalMeters:0.000} covered {sim.GetCoveredDistanceInMeters():0}m "
            + $"altitude {sim.GetTargetAltitudeInMeters():0}m speed \"{Caption(sim.mProfil.SpeedButton.transform.GetChild(0))}\" "
            + $"slider \"{Caption(sim.mProfil.transform.GetChild(0))}\" \"{Caption(sim.mProfil.transform.GetChild(1))}\" "
            + $"camera {app.CameraMgr.Mode} playing {sim.isPlaying} play/pause/stop {buttons.PlayButton.interactable}/"
            + $"{buttons.PauseButton.interactable}/{buttons.StopButton.interactable} panel {sim.mProfil.gameObject.activeSelf}");
}
