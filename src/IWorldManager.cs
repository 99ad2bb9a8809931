/*
 * Access to the 3D world around the tracks.
 */
using UnityEngine;

public interface IWorldManager
{
    /// <summary>Terrain height under each point, or null when there is no terrain.</summary>
    float[] GetTerrainAltitudeUnder(Vector3[] pPoints);
}
