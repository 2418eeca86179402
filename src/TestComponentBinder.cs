/*
 * Holds three public references: a GameObject, a Transform and a UISprite.
 */
using UnityEngine;

public class TestComponentBinder : MonoBehaviour {

	// Go
	public GameObject testGo;
	// Trans
	public Transform testTrans;
	// Sprite
	public UISprite testSprite;
}
