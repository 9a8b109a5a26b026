/*
 * Keeps one instance across scene loads and destroys any duplicate. ChangeScenes only records the
 * target and blocks repeat requests; Load performs the load and clears the block. Update quits on
 * Escape and turns the component off once the target scene is loaded, and Load turns it back on.
 */
using UnityEngine;

public class SceneSwitcher : MonoBehaviour {
	
	public static SceneSwitcher instance;
	
	string incomingScene;

	public string transitionType;

	Animator anim1;
	Animator anim2;
	Animator anim;

	public bool changing = false;

	void Awake(){
		if (instance == null) {
			instance = this;
		}
		else{
			Destroy (this.gameObject);
		}
	}
	
	void Start(){
		DontDestroyOnLoad (this.gameObject);
	}

	
	public void ChangeScenes(string newSceneName){
		if (changing) return;
		changing = true;
		Time.timeScale = 1;
		
		incomingScene = newSceneName;
	}

	public void Load () {
		Time.timeScale = 1f;
		enabled = true;
		Application.LoadLevel(incomingScene);
		changing = false;
	}

	void Update () {

		if (PauseMenu.paused) {
			return;
		}
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit();
			}
			if(Application.loadedLevelName == incomingScene){
				enabled = false;
			}
	}
}
