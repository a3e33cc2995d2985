// Stand-in for the UI asset's advanced button (AdvancedButton): holds the click listeners.
using UnityEngine;
using UnityEngine.Events;

public class AdvancedButton : MonoBehaviour
{
	public UnityEvent onClick = new UnityEvent();
}
