using UnityEngine;

public class WaterMove : MonoBehaviour {

	public Vector2 speed = Vector2.one*0.1f;
	private Material mat;
	
	// Use this for initialization
	void Start () {
		// Reading .material makes a copy for this renderer, so scrolling does not affect other
		// objects.
		mat = GetComponent<MeshRenderer>().material;
	}
	
	// Update is called once per frame
	void Update () {
		mat.mainTextureOffset += speed * Time.deltaTime;
	}
}
