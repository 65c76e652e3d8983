/*
 * Fades the _TintColor alpha of the mesh's material linearly from 1 to 0 over fadeTime, then
 * destroys the object.
 */
using UnityEngine;

public class FadeOutMat : MonoBehaviour {

	public	float	fadeTime;

	private float	timer;
	private Material mat;
	void Start () 
	{
		timer = fadeTime;
		mat = gameObject.GetComponent<MeshRenderer>().material;
	}
	
	void Update () 
	{
		timer -= Time.deltaTime;
		if(timer>=0)
		{
			mat.SetColor("_TintColor",new Color(1.0f, 1.0f, 1.0f, timer/fadeTime));
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
