/// <summary>
/// Plain holder for four edge distances: left, top, right and bottom.
/// </summary>
public class MarginsData
{
    public float left { get; set; }
    public float top { get; set; }
    public float right { get; set; }
    public float bottom { get; set; }
}
