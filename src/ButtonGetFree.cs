/*
 * A click calls DDAD.showTJ, and nothing else is done here.
 */
using UnityEngine;

public class ButtonGetFree : MonoBehaviour {

	void OnClick()
    {
		DDAD.showTJ ();
    }

}
