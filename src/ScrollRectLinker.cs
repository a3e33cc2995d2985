/*
 * Makes this ScrollRect follow another one: Awake subscribes to the controlling rect's value
 * changes, OnDestroy unsubscribes, and each change copies the normalized position across.
 */
using UnityEngine;
using UnityEngine.UI;
 
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectLinker : MonoBehaviour
{
    [SerializeField] private ScrollRect controllingScrollRect;
    private ScrollRect scrollRect;
    public bool clamp = true;
 
    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        if(controllingScrollRect != null)
        {
            controllingScrollRect.onValueChanged.AddListener(MirrorPos);
        }
    }
 
    void OnDestroy()
    {
        if(controllingScrollRect != null)
            controllingScrollRect.onValueChanged.RemoveListener(MirrorPos);
    }
 
    private void MirrorPos(Vector2 scrollPos)
    {
        // Clamping drops elastic overscroll, e.g. 1.08 becomes 1, so this rect doesn't move past
        // its ends.
        if(clamp)
        {
            scrollRect.normalizedPosition = 
                new Vector2(Mathf.Clamp01(scrollPos.x), Mathf.Clamp01(scrollPos.y));
        }
        else
        {
            scrollRect.normalizedPosition = scrollPos;
        }
    }
}
