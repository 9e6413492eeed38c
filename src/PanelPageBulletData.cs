/*
 * Bullet item data: a text map whose "en" entry is displayed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelPageBulletData : PanelPageComponentData
{
    public Dictionary<string, string> text { get; set; }
}
