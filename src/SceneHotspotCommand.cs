/// <summary>
/// Raises ChangeSceneEvent naming the scene string given at construction.
/// </summary>
public class SceneHotspotCommand : Command	{
	string nextScene;

	public SceneHotspotCommand(string scene){
		nextScene = scene;
	}

	public void Execute(){
		EventManager.Instance.TriggerEvent (new ChangeSceneEvent(nextScene));
	}
	
}
