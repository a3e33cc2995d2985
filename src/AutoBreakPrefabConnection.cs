/*
 * Removes this component immediately when UnbreakMe is called, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoBreakPrefabConnection : MonoBehaviour
{
    public bool unbreakMyHeart = false;

    public void UnbreakMe()
    {
        DestroyImmediate(this);
    }

}
