/*
 * Once in Start, copies the SpriteRenderer's sorting layer and order onto the Renderer fetched
 * through the ParticleSystem; RequireComponent adds both components when missing.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
[RequireComponent(typeof(SpriteRenderer))]
public class SetParticleRenderLayerScript : MonoBehaviour
{
	// Use this for initialization
	void Start () {

		SpriteRenderer sr = GetComponent<SpriteRenderer>();

		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerID = sr.sortingLayerID;
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sr.sortingOrder;
	}
}
