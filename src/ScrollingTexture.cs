/*
 * Adds the amount passed in to a horizontal texture offset, so Scroll takes a step, not a rate.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour{
	private float offset;

	public void Scroll(float speed){
		offset += speed;
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
	}

}
