/*
 * Clicking loads the scene named in sceneName in place of the current one.
 */
using UnityEngine;

public class ButtonOpenScene : MonoBehaviour {
	
	public string sceneName;
	
	void OnClick () {
		
		Application.LoadLevel(sceneName);
	}
}
