/*
 * Gives its object an endless ping-pong scale pulse through a named iTween. Disabling or enabling
 * the component pauses or resumes only that tween.
 */
using SH;
using UnityEngine;

public class SHAnimationBreath : MonoBehaviour
{
    public const string _name = "SHAnimationBreath";

    public Vector3 scales = new Vector3(1.1f,1.1f,1.1f);

    void Start()
    {
        iTween.ScaleBy(gameObject, iTween.Hash(
            "name", _name,
            "x", scales.x,
            "y", scales.y,
            "z", scales.z,
            "easeType", "easeInOutSine",
            "loopType", "pingPong"
            ));
    }

    void OnEnable()
    {
        // On the first enable this runs before Start has created the tween, so there is nothing to
        // resume yet.
        iTween[] tweens = GetComponents<iTween>();

        foreach (iTween r in tweens)
        {
            if (_name == r._name)
            {
                r.enabled = true;
            }
        }
    }

    void OnDisable()
    {
        iTween[] tweens = GetComponents<iTween>();

        foreach (iTween r in tweens)
        {
            if ( _name == r._name )
            {
                r.enabled = false;
            }        
        }
    }
}
