/*
 * Style keys of tracks.
 */
public static class TrackStyle
{
    /// <summary>The walker of a simulation: a Resources path or a 3D object.</summary>
    public const string simulationObject = "simulationObject";
}
