using UnityEngine;

/// <summary>
/// Base of the engine's store assistant; it only registers itself.
/// </summary>
public class BerryStoreAssistant : MonoBehaviour {

	public static BerryStoreAssistant main;

	protected virtual void Awake() {
		main = this;
	}
}
