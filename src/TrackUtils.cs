/*
 * A track's points as a path measured along its length: positions and segments by fraction of the
 * total length.
 */
using UnityEngine;

public class TrackUtils
{
    public Vector3[] track;
    /// <summary>Sum of the segment lengths, in scene units.</summary>
    public float TotalLength;
    // Distance from the first point to each point.
    private readonly float[] startOf;

    public TrackUtils(Vector3[] pPoints)
    {
        track = pPoints;
        startOf = new float[pPoints.Length];
        for (int i = 1; i < pPoints.Length; i++)
            startOf[i] = startOf[i - 1] + Vector3.Distance(pPoints[i - 1], pPoints[i]);
        TotalLength = pPoints.Length > 0 ? startOf[pPoints.Length - 1] : 0f;
    }

    /// <summary>Index of the segment (from point i to i + 1) that holds fraction × TotalLength.</summary>
    public int GetSeg(float pFraction)
    {
        float distance = pFraction * TotalLength;
        int seg = 0;
        while (seg < track.Length - 2 && startOf[seg + 1] <= distance)
            seg++;
        return seg;
    }

    /// <summary>Point at fraction × TotalLength along the path, fractions outside 0..1 giving the ends.</summary>
    public Vector3 GetPosOnTrack(float pFraction, out Vector3 pDir)
    {
        pDir = Vector3.zero;
        if (track.Length < 2)
            return track[0];
        int seg = GetSeg(pFraction);
        Vector3 a = track[seg];
        Vector3 b = track[seg + 1];
        pDir = (b - a).normalized;
        float length = startOf[seg + 1] - startOf[seg];
        float t = length > 0 ? (Mathf.Clamp01(pFraction) * TotalLength - startOf[seg]) / length : 0f;
        return Vector3.Lerp(a, b, t);
    }
}
