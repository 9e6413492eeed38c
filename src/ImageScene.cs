/*
 * Scene type that hands its hotspots, image and clip straight to Area.
 */
using System.Collections.Generic;

using UnityEngine;

public class ImageScene : Area
{
	public ImageScene(string id, List<Hotspot> hotspotList, Texture image, AudioClip clip)
		: base(id, hotspotList, image, clip)
	{
	}
}
