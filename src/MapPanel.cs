/// <summary>
/// Contains panels of the map
/// </summary>
public class MapPanel 
{
    
}
