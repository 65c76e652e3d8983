/*
 * Fades the attached UISprite's alpha linearly from 1 to 0 over fadeTime seconds, then destroys
 * its game object.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour {

	public	float	fadeTime;

	private float	timer;
	private UISprite sprite;
	void Start () 
	{
		timer = fadeTime;
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	void Update () 
	{
		timer -= Time.deltaTime;
		if(timer>=0)
		{
			sprite.color = new Color(1.0f, 1.0f, 1.0f, timer/fadeTime);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
