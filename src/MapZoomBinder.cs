/*
 * When the map-ready event fires, collects the ZoomingComponent of each direct child of the maps
 * parent into an array, one slot per child in child order; GetComponent leaves a slot null if that
 * child has none.
 */
using UnityEngine;

public class MapZoomBinder : MonoBehaviour
{
	[SerializeField] private Transform mapsParentTransform;

	private void Start()
	{
		AddEvents();
	}

	private void AddEvents()
	{
		EventManager.Instance.AddListener<MapReadyEvent>(OnMapReadyEvent);
	}

	private void OnMapReadyEvent(MapReadyEvent e)
	{
		ZoomingComponent[] mapsZoomComponents = new ZoomingComponent[mapsParentTransform.childCount];
		for (int i = 0; i < mapsZoomComponents.Length; i++)
		{
			mapsZoomComponents[i] = mapsParentTransform.GetChild(i).GetComponent<ZoomingComponent>();
		}
	}
}
