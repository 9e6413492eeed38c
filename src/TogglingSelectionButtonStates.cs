/*
 * Keeps deep copies of the panel's section-button paths and element-button ID lists, and one
 * on/off flag per button. Null inputs at any level become empty arrays, so counts and lookups
 * never meet a null list. Flags are one flat array, section buttons first, then element buttons,
 * all starting on.
 */
using UnityEngine;

internal class TogglingSelectionButtonStates
{
    private int[][][] sectionHierarchyArrayForButtons;
    private string[][] elementIDsForButtons;
    /// <summary>
    /// Example: 3 section buttons and 2 element buttons give 5 flags, and element button 1 is at
    /// index 3 + 1 = 4.
    /// </summary>
    private bool[] buttonActiveStates;

    public TogglingSelectionButtonStates(MapPanelSelectionButtonsData map_panel_selection_buttons)
    {
        SetSectionHierarchyArrayForButtons(map_panel_selection_buttons.section_buttons);
        SetElementIDsForButtons(map_panel_selection_buttons.element_buttons);
        SetButtonStates();
    }

    /// <summary>
    /// Each button maps to a list of index paths; each path has the int[] form that
    /// MapSection.ToggleSection walks.
    /// </summary>
    private void SetSectionHierarchyArrayForButtons(SectionButtonsData[] section_buttons)
    {
        // Initialize
        if (section_buttons != null)
        {
            sectionHierarchyArrayForButtons = new int[section_buttons.Length][][];
            for (int i = 0; i < sectionHierarchyArrayForButtons.Length; i++)
            {
                // Initialize
                if (section_buttons[i].sections_hierarchy_array != null)
                {
                    sectionHierarchyArrayForButtons[i] = new int[section_buttons[i].sections_hierarchy_array.Length][];
                    for (int j = 0; j < sectionHierarchyArrayForButtons[i].Length; j++)
                    {
                        // Initialize
                        if (section_buttons[i].sections_hierarchy_array[j] != null)
                        {
                            sectionHierarchyArrayForButtons[i][j] = new int[section_buttons[i].sections_hierarchy_array[j].Length];
                            for (int k = 0; k < sectionHierarchyArrayForButtons[i][j].Length; k++)
                            {
                                sectionHierarchyArrayForButtons[i][j][k] = section_buttons[i].sections_hierarchy_array[j][k];
                            }
                        }
                        else
                        {
                            sectionHierarchyArrayForButtons[i][j] = new int[0];
                        }
                    }
                }
                else
                {
                    // A button with no paths gets an empty list, so callers can loop over it
                    // without a null check.
                    sectionHierarchyArrayForButtons[i] = new int[0][];
                }
            }
        }
        else
        {
            sectionHierarchyArrayForButtons = new int[0][][];
        }
    }

    private void SetElementIDsForButtons(ElementButtonsData[] element_buttons)
    {
        if (element_buttons != null)
        {
            elementIDsForButtons = new string[element_buttons.Length][];
            for (int i = 0; i < element_buttons.Length; i++)
            {
                if (element_buttons[i].element_ids != null)
                {
                    elementIDsForButtons[i] = new string[element_buttons[i].element_ids.Length];
                    for (int j = 0; j < element_buttons[i].element_ids.Length; j++)
                    {
                        elementIDsForButtons[i][j] = element_buttons[i].element_ids[j];
                    }
                }
                else
                {
                    elementIDsForButtons[i] = new string[0];
                }

            }
        }
        else
        {
            elementIDsForButtons = new string[0][];
        }
    }

    /// <summary>
    /// Runs after both arrays are built, because the count is the sum of their lengths.
    /// </summary>
    private void SetButtonStates()
    {
        int buttonsCount = GetButtonsCount();
        buttonActiveStates = new bool[buttonsCount];
        for (int i = 0; i < buttonsCount; i++)
        {
            buttonActiveStates[i] = true;
        }
    }

    private int GetButtonsCount()
    {
        return sectionHierarchyArrayForButtons.Length + elementIDsForButtons.Length;
    }

    /// <summary>
    /// Indexes the flat array directly, which is right for section buttons because they come first.
    /// </summary>
    public bool GetSectionButtonState(int sectionButtonIndex)
    {
        return buttonActiveStates[sectionButtonIndex];
    }

    public int GetSectionButtonCount()
    {
        return sectionHierarchyArrayForButtons.Length;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made by the caller change the stored paths.
    /// </summary>
    public int[][] GetSectionsToToggle(int sectionButtonIndex)
    {
        return sectionHierarchyArrayForButtons[sectionButtonIndex];
    }

    public void ToggleButtonState(int sectionButtonIndex)
    {
        buttonActiveStates[sectionButtonIndex] = !buttonActiveStates[sectionButtonIndex];
    }

    public int GetElementButtonCount()
    {
        return elementIDsForButtons.Length;
    }

    public bool GetElementButtonState(int elementButtonIndex)
    {
        // Element flags are offset by the number of section buttons.
        return buttonActiveStates[sectionHierarchyArrayForButtons.Length + elementButtonIndex];
    }

    /// <summary>
    /// Same offset as GetElementButtonState, reusing the section toggle on the shifted index.
    /// </summary>
    public void ToggleElementButtonState(int elementButtonIndex)
    {
        ToggleButtonState(GetSectionButtonCount() + elementButtonIndex);
    }

    public string[] GetElementsToToggle(int elementButtonIndex)
    {
        return elementIDsForButtons[elementButtonIndex];
    }
}
