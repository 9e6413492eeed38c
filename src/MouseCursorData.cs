/*
 * Serializable pair holding a cursor texture and its hotspot vector.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseCursorData
{
    public Texture2D texture;
    public Vector2 hotspot;
};
