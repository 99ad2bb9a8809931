/*
 * A track on the map: its points in scene units, whether a trip can be simulated along it, and how
 * it is displayed.
 */
using UnityEngine;

public class Track
{
    public enum Mode { UNSELECTED, FPobject, FPobject_density }

    public bool Simulable;
    public Vector3[] Points;
    public Mode CurrentMode { get; private set; } = Mode.UNSELECTED;

    public Track(Vector3[] pPoints, bool pSimulable = true)
    {
        Points = pPoints;
        Simulable = pSimulable;
    }

    public void SetMode(Mode pMode)
    {
        CurrentMode = pMode;
    }
}
