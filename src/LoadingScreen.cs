/*
 * Keeps one persistent full-screen texture. show turns it on before a scene load, and Update turns
 * it off once no level is loading. A second copy destroys itself in Awake.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public Texture2D texture;
	
	static LoadingScreen instance;
	
	void Awake() {
		if (instance) {
			Destroy(gameObject);
			hide();
			return;
		} 
		
		instance = this;
		
		
		
		gameObject.AddComponent<GUITexture>().enabled = false;
		GetComponent<GUITexture>().texture = texture;
		// GUITexture positions are in viewport units, so 0.5, 0.5 centres it.
		transform.position = new Vector3(0.5f, 0.5f, 1.0f);
		DontDestroyOnLoad(this);
	}
	
	void Update () {
		
		if (!Application.isLoadingLevel)
        {
			hide();
		}
	}
	
	
	public static void show() {
		
		if (!InstanceExists())
        {
			return;
		}
		
		instance.GetComponent<GUITexture>().enabled = true;
	}
	
	public static void hide() {
		if (!InstanceExists())
        {
			return;
		}
		instance.GetComponent<GUITexture>().enabled = false;
	}
	
	static bool InstanceExists() {
		if (!instance)
        {
			return false;
		};
		
		return true;
	}
}
