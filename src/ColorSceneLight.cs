/*
 * Tints the scene light by the loaded scene's name when the scene starts, and lets other code
 * override the color and later restore the scene default.
 */
using UnityEngine;

public class ColorSceneLight : MonoBehaviour {
	
	public static ColorSceneLight instance;

	void Awake()
	{
		// The last instance to wake becomes the static reference.
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		SetColorBasedOnScene();
	}
	
	private void SetColorBasedOnScene()
	{
        // Any scene name not matched below keeps this white.
        Color lightColor = Color.white;

        switch (Application.loadedLevelName)
        {
            case "game_PART1":
                lightColor = Color.white;
                break;
            case "game_PART2":
                // Requires MaterialHandler.instance to be set before this Start runs.
                lightColor = MaterialHandler.instance.lightRed1;
                break;
            case "game_PART3":
                lightColor = MaterialHandler.instance.lightRed2;
                break;
            case "game_PART4":
                lightColor = MaterialHandler.instance.lightRed2;
                break;
            case "game_PART5":
                lightColor = MaterialHandler.instance.lightRed2;
                break;
            case "game_PART6":
                lightColor = MaterialHandler.instance.lightRed2;
                break;
            case "game_PART9":
                lightColor = MaterialHandler.instance.lightBlue;
                break;
        }
        
        GetComponent<Light>().color = lightColor;
	}
	
	public void ResetColor()
	{
		// Undoes SetColor by recomputing the color from the current scene name.
		SetColorBasedOnScene();
	}
	
	public void SetColor(Color c)
	{
		GetComponent<Light>().color = c;
	}
}
