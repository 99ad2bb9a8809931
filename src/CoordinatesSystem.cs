/*
 * The scene's coordinate system, created by BaseApplication: one scene unit per metre unless the
 * host sets another scale before loading data.
 */
public class CoordinatesSystem : ICoordinatesSystem
{
    public float Scale { get; set; } = 1f;
}
