/*
 * Holds a button's name and a jagged array of integer section hierarchies.
 */
using UnityEngine;

public class SectionButtonsData
{
    public string name { get; set; }
    public int[][] sections_hierarchy_array { get; set; }
}
