/*
 * Destroys its whole GameObject immediately at Start, only in play mode.
 */
using UnityEngine;

public class AutoDestructAtPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if(Application.isPlaying) {
            GameObject.DestroyImmediate(this.gameObject);
        }

	}
}
