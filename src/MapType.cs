/// <summary>
/// Kind of map; the value is the map data's type code and the index of the map list of that kind.
/// </summary>
public enum MapType
{
    Map = 0,
    Path = 1
}
