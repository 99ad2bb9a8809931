/*
 * The panel under the 3D view during a simulation, built in code by Setup: the "Altitude" and
 * "Distance" labels, the slider (pressing and releasing it reach SliderScript), the speed button
 * and the play/pause/stop buttons. It keeps the altitude of each track point in metres.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class ProfilElevationBase : MonoBehaviour
{
    public SliderScript sliderScript;
    public SimuButtons simuButtons;
    public Button SpeedButton;
    protected float[] altitudes = new float[0];

    public virtual void Setup()
    {
        // The labels come first: the slider's Awake finds them by name.
        CreateChild<Text>("Altitude");
        CreateChild<Text>("Distance");
        GameObject slider = CreateChild<Slider>("Slider").gameObject;
        sliderScript = slider.AddComponent<SliderScript>();
        EventTrigger trigger = slider.AddComponent<EventTrigger>();
        EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        down.callback.AddListener(data => sliderScript.TouchDown());
        EventTrigger.Entry up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        up.callback.AddListener(data => sliderScript.TouchUp());
        trigger.triggers.Add(down);
        trigger.triggers.Add(up);

        SpeedButton = CreateChild<Button>("SpeedButton");
        Utils.CreateObjectWithComponent<Text>("Text").transform.SetParent(SpeedButton.transform);
        simuButtons = CreateChild<SimuButtons>("SimuButtons");
        simuButtons.Setup();
        UpdateLanguage();
    }

    protected T CreateChild<T>(string pName) where T : Component
    {
        T child = Utils.CreateObjectWithComponent<T>(pName);
        child.transform.SetParent(transform);
        return child;
    }

    /// <summary>Keeps each point's altitude in metres.</summary>
    public virtual void SetProfile(Vector3[] pPoints)
    {
        float scale = BaseApplication.GetInstance().CoordSystem.Scale;
        altitudes = new float[pPoints.Length];
        for (int i = 0; i < pPoints.Length; i++)
            altitudes[i] = pPoints[i].y / scale;
    }

    /// <summary>Altitude in metres at the start of the segment.</summary>
    public float GetAltitude(int pSegment)
    {
        return altitudes[pSegment];
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateLanguage()
    {
        if (BaseApplication.GetInstance().Language == "en")
            simuButtons.SetCaptions("Play", "Pause", "Stop");
        else
            simuButtons.SetCaptions("Lecture", "Pause", "Arrêt");
    }
}
