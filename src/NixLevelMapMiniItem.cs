using UnityEngine;

/// <summary>
/// A decoration inside a map piece, hidden while off screen.
/// </summary>
public class NixLevelMapMiniItem : MonoBehaviour {
}
