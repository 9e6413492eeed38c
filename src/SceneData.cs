/*
 * Settable scene fields; CreateScene switches on sceneType and loads hotspots, image and sound
 * from them.
 */
using Newtonsoft.Json;

using UnityEngine;

public class SceneData
{
	public string id { set; get; }

	public SceneType sceneType { set; get; }

	public string[] hotspotIDs { set; get; }

	public string imageFilePath { set; get; }

	public string soundFilePath { set; get; }
}
