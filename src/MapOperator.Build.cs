public partial class MapOperator {

	/// <summary>
	/// Puts an instance of the loaded map model into the scene, under this object.
	/// </summary>
	private void BuildMaps () {
		mapObject = Instantiate(mapObject, transform);
	}

	/// <summary>
	/// Places the map as the first configured map says.
	/// </summary>
	private void PrepareMapsForTheScene () {
		mapObject.transform.localPosition = mapConfigData.Maps[0].default_properties.position;
		mapObject.transform.localEulerAngles = mapConfigData.Maps[0].default_properties.eulerRotation;
	}
}
