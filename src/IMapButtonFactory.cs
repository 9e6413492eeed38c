/// <summary>
/// Marks the factories that build map buttons. Each takes its own kind of button data, so
/// MapFactory calls them through their concrete types.
/// </summary>
public interface IMapButtonFactory
{
}
