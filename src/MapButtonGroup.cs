/*
 * Indexes a group's map buttons by the scene ID each one reports, so a scene change reaches every
 * button tied to that scene at once. The base constructor stores the elements before the
 * dictionary is filled. After that, MarkVisitedLocation, BlinkCurrentLocation and StopBlinking
 * each look up one scene and forward the call to all of its buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapButtonGroup : MapElementGroup
{
    /// <summary>
    /// Several buttons may share one scene ID, so each key holds a list rather than a single
    /// button.
    /// </summary>
    private Dictionary<string, List<IMapButton>> buttonListDictionary;

    public MapButtonGroup(string groupName, GameObject elementGroupGameObject, MapElement[] elements, bool isHidable) : base(groupName, elementGroupGameObject, elements, isHidable)
    {
        buttonListDictionary = new Dictionary<string, List<IMapButton>>();
        AddButtonsToDictionary();
    }

    /// <summary>
    /// Every element must implement IMapButton, or the cast throws. A null SceneID makes the
    /// dictionary lookup throw.
    /// </summary>
    private void AddButtonsToDictionary()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (buttonListDictionary.ContainsKey(((IMapButton)elements[i]).SceneID))
            {
                buttonListDictionary[((IMapButton)elements[i]).SceneID].Add((IMapButton)elements[i]);
            }
            else
            {
                buttonListDictionary.Add(((IMapButton)elements[i]).SceneID, new List<IMapButton>() { (IMapButton)elements[i] } );
            }
        }
    }

    public void MarkVisitedLocation(string newScene)
    {
        // A scene with no buttons is ignored silently, and the two methods below behave the same
        // way.
        if (buttonListDictionary.ContainsKey(newScene))
        {
            for (int i = 0; i < buttonListDictionary[newScene].Count; i++)
            {
                buttonListDictionary[newScene][i].MarkVisited();
            }
        }
    }

    public void BlinkCurrentLocation(string newScene)
    {
        if (buttonListDictionary.ContainsKey(newScene))
        {
            for (int i = 0; i < buttonListDictionary[newScene].Count; i++)
            {
                buttonListDictionary[newScene][i].Blink();
            }
        }
    }

    public void StopBlinking(string newScene)
    {
        if (buttonListDictionary.ContainsKey(newScene))
        {
            for (int i = 0; i < buttonListDictionary[newScene].Count; i++)
            {
                buttonListDictionary[newScene][i].StopBlinking();
            }
        }
    }
}
