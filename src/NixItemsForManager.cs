using System;
using UnityEngine;

/// <summary>
/// What a level selector map is built from: background pieces, clouds, their tints and counts.
/// </summary>
[Serializable]
public class NixItemsForManager {
	public enum enumSelectorType { Levels, Packs, LevelPacks }

	public enumSelectorType selectorType = enumSelectorType.Levels;
	public GameObject[] prefabBackgrounds;
	public GameObject[] prefabCloud;
	public GameObject prefabBackgroundLast;
	public Color[] backColors;
	public Color[] cloudColors;
	public Material backgroundMaterial;
	public Material cloudMaterial;
	public int packAmount = 10;
	public int topMargin;
	public int bottomMargin;
	public int cloudsAmount = 10;
}
