/*
 * Conversion between scene units and metres.
 */
public interface ICoordinatesSystem
{
    /// <summary>Scene units per metre.</summary>
    float Scale { get; }
}
