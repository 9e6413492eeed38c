/// <summary>
/// Holds four spacing values: character, word, line and paragraph.
/// </summary>
public class SpacingData
{
    public float character { get; set; }
    public float word { get; set; }
    public float line { get; set; }
    public float pararagraph { get; set; }
}
