/*
 * Holds a button's name and a string array of element ids.
 */
using UnityEngine;

public class ElementButtonsData
{
    public string name { get; set; }
    public string[] element_ids { get; set; }
}
