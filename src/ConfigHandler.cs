/*
 * A MonoBehaviour holding a single private TourConfigData field.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
public class ConfigHandler : MonoBehaviour {

	private TourConfigData tourConfigData;
}
