/*
 * Serializable flags, editable in the Inspector, that pick any of four sides.
 */
using UnityEngine;

[System.Serializable]
public class EdgeAndCornerOptions
{
    public bool left;
    public bool right;
    public bool upper;
    public bool lower;
}
