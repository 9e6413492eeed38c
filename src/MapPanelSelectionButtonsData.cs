/*
 * Groups the section buttons and element buttons of a map panel.
 */
using UnityEngine;

public class MapPanelSelectionButtonsData
{
    public SectionButtonsData[] section_buttons { get; set; }
    public ElementButtonsData[] element_buttons { get; set; }
}
