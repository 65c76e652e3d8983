/*
 * Destroys its GameObject after liveTime seconds of frame time, or sooner when destroyNow is
 * called.
 */
using UnityEngine;

// -----------------------------------------------------------------------------
// AutoDestroy
// -----------------------------------------------------------------------------
public class AutoDestroy : MonoBehaviour
{
    public float liveTime;
    /// <summary>
    /// Makes destroyNow call Destroy only once, because Unity defers the removal and Update or a
    /// caller can reach destroyNow again before it happens.
    /// </summary>
    public bool destroyed = false;  // is one time destroyed
    
	/// MonoBehaviour Functions -------------->>
	
	void Update()
    {
        liveTime -= Time.deltaTime;
        if (liveTime <= 0.0f) {
            this.destroyNow();
        }
	}
    
    /// Public Functions -------------->>

    public void destroyNow()
    {
        if (!this.destroyed) {
            this.destroyed = true;
            Destroy(this.gameObject);
        }
    }
}
