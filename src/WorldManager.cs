/*
 * The world manager created by BaseApplication: answers terrain heights from the active terrain.
 */
using UnityEngine;

public class WorldManager : IWorldManager
{
    public float[] GetTerrainAltitudeUnder(Vector3[] pPoints)
    {
        Terrain terrain = Terrain.activeTerrain;
        if (terrain == null)
            return null;
        float[] altitudes = new float[pPoints.Length];
        for (int i = 0; i < pPoints.Length; i++)
            altitudes[i] = terrain.transform.position.y + terrain.SampleHeight(pPoints[i]);
        return altitudes;
    }
}
