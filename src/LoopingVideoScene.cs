/*
 * Video scene type with no added behaviour; every constructor argument, including the first-frame
 * texture, goes to VideoScene.
 */
using System.Collections.Generic;

using UnityEngine;

public class LoopingVideoScene : VideoScene
{
	public LoopingVideoScene(string id, List<Hotspot> hotspotList, string videoFilePath, Texture firstFrame, AudioClip clip)
		: base(id, hotspotList, videoFilePath, firstFrame, clip)
	{
	}
}
