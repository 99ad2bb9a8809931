/*
 * The play, pause and stop buttons of the simulation panel. Clicks go to the SimulationModule;
 * simuPlaying, simuPaused and simuStopped set which buttons can be pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SimuButtons : MonoBehaviour
{
    public Button PlayButton;
    public Button PauseButton;
    public Button StopButton;

    public void Setup()
    {
        // All three lambdas share this local and look the module up again at click time, so a
        // click does nothing when there is no application or SimulationModule.
        SimulationModule simulation;
        PlayButton = CreateButton("Play", () => { if (BaseApplication.GetModule(out simulation)) simulation.Play(); });
        PauseButton = CreateButton("Pause", () => { if (BaseApplication.GetModule(out simulation)) simulation.Pause(); });
        StopButton = CreateButton("Stop", () => { if (BaseApplication.GetModule(out simulation)) simulation.Stop(); });
        // The buttons start in the stopped state: only Play can be pressed.
        simuStopped();
    }

    /// <summary>
    /// The Text is the button's first child, which SetCaptions reads with GetChild(0).
    /// </summary>
    private Button CreateButton(string pName, UnityAction pAction)
    {
        Button button = Utils.CreateObjectWithComponent<Button>(pName);
        button.transform.SetParent(transform);
        Utils.CreateObjectWithComponent<Text>("Text").transform.SetParent(button.transform);
        button.onClick.AddListener(pAction);
        return button;
    }

    /// <summary>
    /// ProfilElevationBase.UpdateLanguage calls this for English or French.
    /// </summary>
    public void SetCaptions(string pPlay, string pPause, string pStop)
    {
        PlayButton.transform.GetChild(0).GetComponent<Text>().text = pPlay;
        PauseButton.transform.GetChild(0).GetComponent<Text>().text = pPause;
        StopButton.transform.GetChild(0).GetComponent<Text>().text = pStop;
    }

    /// <summary>
    /// While playing, Pause and Stop can be pressed but not Play.
    /// </summary>
    public void simuPlaying()
    {
        SetInteractable(false, true, true);
    }

    /// <summary>
    /// While paused, Play and Stop can be pressed but not Pause.
    /// </summary>
    public void simuPaused()
    {
        SetInteractable(true, false, true);
    }

    public void simuStopped()
    {
        SetInteractable(true, false, false);
    }

    /// <summary>
    /// The arguments are in the order play, pause, stop.
    /// </summary>
    private void SetInteractable(bool pPlay, bool pPause, bool pStop)
    {
        PlayButton.interactable = pPlay;
        PauseButton.interactable = pPause;
        StopButton.interactable = pStop;
    }
}
