/*
 * Holds the area button data together with its Button3D; only the constructor stores them.
 */
using UnityEngine;

public class InMapAreaButton
{   
    InMapAreaButtonData mapButtonData;
    Button3D button3D;

    public InMapAreaButton(InMapAreaButtonData mapButtonData, Button3D button3D)
    {
        this.mapButtonData = mapButtonData;
        this.button3D = button3D;
    }
}
