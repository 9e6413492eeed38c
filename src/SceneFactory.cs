/*
 * Builds Area objects from either a SceneData or an AreaData record. Each entry point first turns
 * the record's hotspot IDs into Hotspot objects through GetHotspotList, then switches on the
 * record's type to choose ImageScene, LoopingVideoScene or TriggeredVideoScene. Textures and audio
 * clips are fetched by path from the AssetController singleton. A type value with no matching case
 * returns null, so callers must handle a missing Area.
 */
using System.Collections.Generic;

using UnityEngine;

public class SceneFactory
{
	public static Area CreateScene(SceneData sd)
	{
		List<Hotspot> hotspots = GetHotspotList(sd.hotspotIDs);

		switch (sd.sceneType)
		{
			case SceneType.ImageScene:
				return new ImageScene(sd.id, hotspots, AssetController.Instance.GetImage(sd.imageFilePath), AssetController.Instance.GetAudioClip(sd.soundFilePath));
			case SceneType.LoopingVideoScene:
				// Looping and triggered video cases cast sd to VideoSceneData for the video path,
				// so the record must have been built as that subtype or the cast throws.
				return new LoopingVideoScene(sd.id, hotspots, ((VideoSceneData)sd).videoFilePath, AssetController.Instance.GetImage(sd.imageFilePath), AssetController.Instance.GetAudioClip(sd.soundFilePath));
			case SceneType.TriggeredVideoScene:
				// Triggered scenes take a second clip, from triggeredSoundFilePath, besides the
				// looping sound.
				return new TriggeredVideoScene(sd.id, hotspots, ((VideoSceneData)sd).videoFilePath, AssetController.Instance.GetImage(sd.imageFilePath), AssetController.Instance.GetAudioClip(sd.soundFilePath), AssetController.Instance.GetAudioClip(((VideoSceneData)sd).triggeredSoundFilePath));
		}

		return null;
	}

	public static Area CreateArea(AreaData ad)
	{
		List<Hotspot> hotspots = GetHotspotList(ad.hotspots);

		// ad.type is held as an int, so each AreaType case is cast to int for the comparison.
		switch (ad.type)
		{
			case (int)AreaData.AreaType.Image:
				return new ImageScene(ad.id, hotspots, AssetController.Instance.GetImage(ad.image_path), AssetController.Instance.GetAudioClip(ad.looping_sound_path));
			case (int)AreaData.AreaType.TriggeredVideo:
				return new TriggeredVideoScene(ad.id, hotspots, ad.video_path, AssetController.Instance.GetImage(ad.image_path), AssetController.Instance.GetAudioClip(ad.looping_sound_path), AssetController.Instance.GetAudioClip(ad.triggered_sound_path));
			case (int)AreaData.AreaType.LoopingVideo:
				return new LoopingVideoScene(ad.id, hotspots, ad.video_path, AssetController.Instance.GetImage(ad.image_path), AssetController.Instance.GetAudioClip(ad.looping_sound_path));
		}

		return null;
	}

	private static List<Hotspot> GetHotspotList(string[] hotspotIDs)
	{
		List<Hotspot> hotspots = new List<Hotspot>();
		Dictionary<string, HotspotInfo> hotspotDictionary = ConfigController.Instance.GetHotspotData();
		// An empty ID array yields an empty list; the dictionary is fetched once and shared by
		// every lookup.
		for (int i = 0; i < hotspotIDs.Length; i++)
		{
			// A missing ID is logged as such; any other exception from CreateHotspot is logged as
			// it is. Either way the hotspot is skipped.
			try
			{
				hotspots.Add(HotspotFactory.CreateHotspot(hotspotIDs[i], hotspotDictionary[hotspotIDs[i]]));
			}
			catch (KeyNotFoundException)
			{
				Debug.LogError(hotspotIDs[i] + " does not exist in hotspot dictionary");
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}

		return hotspots;
	}
}
