/*
 * The panel with the elevation curve: the track's altitudes against the distance covered, both
 * scaled to 0..1 of the panel.
 */
using UnityEngine;

public class ProfilElevationScript : ProfilElevationBase
{
    private LineRenderer curve;

    public override void Setup()
    {
        // The curve is created after base.Setup, so the two labels stay the panel's first two
        // children.
        base.Setup();
        curve = CreateChild<LineRenderer>("Curve");
    }

    public override void SetProfile(Vector3[] pPoints)
    {
        base.SetProfile(pPoints);
        float[] distances = new float[pPoints.Length];
        float min = float.MaxValue, max = float.MinValue;
        for (int i = 0; i < pPoints.Length; i++)
        {
            // Cumulative distance along the track in scene units; distances[0] is 0.
            distances[i] = i == 0 ? 0f : distances[i - 1] + Vector3.Distance(pPoints[i - 1], pPoints[i]);
            min = Mathf.Min(min, altitudes[i]);
            max = Mathf.Max(max, altitudes[i]);
        }
        // An empty track gives a total of 0 and a curve with no positions.
        float total = pPoints.Length > 0 ? distances[pPoints.Length - 1] : 0f;
        Vector3[] line = new Vector3[pPoints.Length];
        for (int i = 0; i < pPoints.Length; i++)
            line[i] = new Vector3(total > 0 ? distances[i] / total : 0f, max > min ? (altitudes[i] - min) / (max - min) : 0f, 0f);
        curve.positionCount = line.Length;
        curve.SetPositions(line);
    }
}
