/// <summary>
/// Holds a single map name, set once at construction and read-only from outside.
/// </summary>
public class UpdatedMapData
{
    public string Name { get; private set; }

    public UpdatedMapData(string name)
    {
        this.Name = name;
    }
}
