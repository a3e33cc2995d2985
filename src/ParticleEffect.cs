/*
 * Applies the configured sorting layer and order to a particle renderer on every enable.
 * Optionally, it returns the object to its FastPool after duration plus start lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ParticleEffect : MonoBehaviour
{
	protected ParticleSystem ps;
	public string sortingLayer;
	public int sortingOrder = 0;
	[HideInInspector]
	private FastPool fastPool;

	public bool killAfterLifetime = true;

	//===========================================================================

	public virtual void setFastpool(FastPool fpool)
	{
		fastPool = fpool;
	}

	/// <summary>
	/// Runs on every enable, so an object reused from the pool restarts its kill timer.
	/// </summary>
	protected virtual void OnEnable()
	{
		ps = GetComponent<ParticleSystem>();

		this.GetComponent<Renderer>().sortingLayerName = sortingLayer;
		this.GetComponent<Renderer>().sortingOrder = sortingOrder;

		if(killAfterLifetime){
			StartCoroutine("Kill");
		}
	}

	protected virtual IEnumerator Kill()
	{
		// Example: a 1 s duration with a 0.5 s start lifetime returns the object after 1.5 s.
		// Without a pool set through setFastpool, the object stays active.
		yield return new WaitForSeconds(ps.duration + ps.startLifetime);

		if (fastPool != null){
			fastPool.FastDestroy(gameObject);
		}
	}
}
