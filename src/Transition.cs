using UnityEngine;

/// <summary>
/// Fades a sprite in over half the time, then out over the other half, calling back at the middle
/// and at the end.
/// </summary>
public class Transition : MonoBehaviour {

	private TransitionCall halfCallback;
	private TransitionCall endCallback;
	private bool halfCalled, endCalled;
	private float halfTime;
	private float timer;
	private UISprite sprite;
	private bool isRunning;

	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isRunning)
		{
			timer += Time.deltaTime;
			if(timer < halfTime)
			{
				sprite.color = new Color(1, 1, 1, timer/halfTime);
			}
			else if(timer < halfTime*2)
			{
				sprite.color = new Color(1, 1, 1, (halfTime*2-timer)/halfTime);
			}
			else 
			{
				// Alpha ends at 0, in case the last frame stopped partway.
				sprite.color = new Color(1,1,1,0);
				isRunning = false;
			}

			if(timer >= halfTime && !halfCalled && halfCallback != null)
			{
				halfCalled = true;
				halfCallback();
			}
			// The end callback runs at most once.
			if(timer >= halfTime*2 && !endCalled && endCallback != null)
			{
				endCalled = true;
				endCallback();
			}
		}
	}

	/// <summary>
	/// run must be called after Start has run, since it uses the sprite.
	/// </summary>
	public void run(TransitionCall halfDelegate=null, TransitionCall endDelegate=null, float time=2)
	{
		halfCallback = halfDelegate;
		endCallback = endDelegate;
		halfCalled = false;
		endCalled = false;
		halfTime = time/2;
		timer = 0;
		sprite.color = new Color(1,1,1,0);
		isRunning = true;
	}
}
