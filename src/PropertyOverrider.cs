/// <summary>
/// Merges two layout property sets into a new object. Every field starts from the general set, and
/// each non-null field of the specific set replaces it; neither input is modified.
/// </summary>
public class PropertyOverrider
{
    /// <summary>
    /// The general set must not be null, because its fields are copied before any check. A null
    /// specific set just yields a copy of the general one.
    /// </summary>
    public static PanelCommonPropertiesData GetFinalProperties(PanelCommonPropertiesData generalProperties, PanelCommonPropertiesData specificProperties)
    {
        PanelCommonPropertiesData finalProperties = new PanelCommonPropertiesData();  
        
        finalProperties.anchored_position = generalProperties.anchored_position;
        finalProperties.anchor_min = generalProperties.anchor_min;
        finalProperties.anchor_max = generalProperties.anchor_max;
        finalProperties.size_delta = generalProperties.size_delta;
        finalProperties.offset_min = generalProperties.offset_min;
        finalProperties.offset_max = generalProperties.offset_max;
        finalProperties.position_by_offset = generalProperties.position_by_offset;

        if (finalProperties != null && specificProperties != null)
        {
            if (specificProperties.anchored_position != null) finalProperties.anchored_position = specificProperties.anchored_position;
            if (specificProperties.anchor_max != null) finalProperties.anchor_max = specificProperties.anchor_max;
            if (specificProperties.anchor_min != null) finalProperties.anchor_min = specificProperties.anchor_min;
            if (specificProperties.size_delta != null) finalProperties.size_delta = specificProperties.size_delta;
            if (specificProperties.offset_min != null) finalProperties.offset_min = specificProperties.offset_min;
            if (specificProperties.offset_max != null) finalProperties.offset_max = specificProperties.offset_max;
            // Only the specific set can switch position_by_offset on. General true with specific
            // false stays true, and general false with specific true gives true.
            if (specificProperties.position_by_offset == true)
            {
                finalProperties.position_by_offset = specificProperties.position_by_offset;
            }
        }

        return finalProperties;
    }
}
