using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Video scene whose video plays with its own triggered clip, on entry and again from its video
/// hotspots; the looping clip plays underneath.
/// </summary>
public class TriggeredVideoScene : VideoScene
{
	public AudioClip TriggeredClip { get; private set; }

	public TriggeredVideoScene(string id, List<Hotspot> hotspotList, string videoFilePath, Texture firstFrame, AudioClip loopingClip, AudioClip triggeredClip)
		: base(id, hotspotList, videoFilePath, firstFrame, loopingClip)
	{
		TriggeredClip = triggeredClip;
	}

	public override void UpdateClips()
	{
		base.UpdateClips();
		TriggeredClip = GetLoadedClip(TriggeredClip);
	}
}
