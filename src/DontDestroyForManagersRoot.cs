using UnityEngine;

// simple script that allows persisting of this gameobject between scenes
// also not allow duplicates, so when switching back to old scene will delete itself

// do not attach children scripts to this, otherwise they will also never reload until app close

// also do not have multiple of these under the persist object of course
public class DontDestroyForManagersRoot : MonoBehaviour {

    public static DontDestroyForManagersRoot main;
    void Awake() {

		// A second copy, such as one from reloading the first scene, destroys its whole object so
		// the persisted root stays the only one.
		if ( main != null && main != this ) {
            Destroy(this.gameObject);
			Destroy(this);
			return;
        }
        main = this;
        DontDestroyOnLoad(this.gameObject);

    }
}
