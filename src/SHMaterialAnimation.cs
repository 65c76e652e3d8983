/*
 * Flips the renderer's main texture through the textures array, each for duration divided by the
 * number of textures. For example, 3 textures with duration 0.6 show each for 0.2 s.
 */
using UnityEngine;

public class SHMaterialAnimation : MonoBehaviour {

	public Texture[] textures;
	public bool loop = true;
	public float duration = 0.6f;
	
	private int index = 0;
	private float timePast = 0.0f;
	private float changeInterval;
	
	void Start() {
		// Fewer than two textures leaves nothing to animate, so the component removes itself.
		if (null == textures || textures.Length < 2) {
			Destroy(this);
			return;
		}
		changeInterval = duration / textures.Length;
	}
	
	void Update() {
		// Recomputed each frame so changes to duration take effect at once.
		changeInterval = duration / textures.Length;
		timePast += Time.deltaTime;
		if (timePast >= changeInterval) {
			// Resetting to zero drops any overshoot, so frame hitches stretch the cycle.
			timePast = 0.0f;
			index = (index + 1) % textures.Length;
			this.renderer.material.mainTexture = textures[index];
			// Without looping, the component removes itself once the last texture is shown.
			if (!loop && (index == (textures.Length - 1))) {
				Destroy(this);
			}
		}
	}
}
