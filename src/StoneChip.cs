/*
 * Runs a stone chip's destruction sequence. The chip counts itself in the session's matching total
 * while it shrinks, then detaches from its parent and spawns a pooled crush effect unless a bot is
 * active or level capture is on, and finally self-destructs once its animation ends.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Chip))]
public class StoneChip: MonoBehaviour
{				
	public Chip chip;
	
	protected bool mMatching;
	
	public virtual bool matching
	{
		get
		{
			return mMatching;
		}
		
		set
		{
			// Ignoring unchanged values keeps the shared counter balanced, so each chip adds at
			// most one.
			if (value == mMatching)
				return;
			
			mMatching = value;
			
			if (mMatching) SessionAssistant.main.matching++;
			else SessionAssistant.main.matching--;
		}
	}
	
	protected virtual void OnDestroy()
	{
		// Releases this chip's count if it is destroyed mid-match.
		matching = false;
	}
	
	protected virtual void Awake ()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
	}
	
	protected virtual IEnumerator DestroyChipFunction ()
	{
		matching = true;
		AudioAssistant.Shot ("ChipCrush");
		GetComponent<Animation>().Play ("Minimizing");
		yield return new WaitForSeconds (0.1f);
		matching = false;
		chip.ParentRemove ();

		if (!BadAssBot.ins.isBotActive)
		{
			if (!GameManager.Instance.ScreenCaptureAllLevels)
			{
				FastPool fastPool = FastPoolManager.GetPool(ContentAssistant.main.GetPrefab("StoneCrush"), true);
				GameObject brokenEffect = fastPool.FastInstantiate(
								transform.position,
								ContentAssistant.main.GetPrefab("StoneCrush").transform.localRotation,
								null
							);
				brokenEffect.GetComponent<ParticleEffect>().setFastpool(fastPool);
				Common.ParentToPoolRoot(brokenEffect);
			}
		}

		while (GetComponent<Animation>().isPlaying)
		{
			yield return 0;
		}
			
		Destroy(gameObject);
		SessionAssistant.main.stoneBroken++;
	}
}
