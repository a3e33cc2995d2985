/*
 * Turns a chip into a bomb that clears its row when destroyed. Awake stamps the session event
 * count, and DestroyChipFunction refuses to go off during that same event, so a bomb made by a
 * match survives that match. When it does go off, the matching property holds the shared
 * SessionAssistant matching counter up until the row is cleared. A passed bomb instead tumbles off
 * screen without clearing anything. CutChipFunction clears the row at once, and PassTheBomb and
 * UnPassTheBomb switch the passed state and the child visuals together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIBETEC;

[RequireComponent(typeof(Chip))]
public class HorizontalBomb : MonoBehaviour
{
	private Chip chip;
	private int birth;
	private bool mMatching = false;
	/// <summary>
	/// The shared counter changes only on a real transition, so repeated sets can't make it drift;
	/// OnDestroy sets false so a bomb removed mid-explosion still releases its hold.
	/// </summary>
	private bool matching
	{
		get{return mMatching;}
		set
		{
			if(value == mMatching)
				return;
			mMatching = value;
			if(mMatching)
				SessionAssistant.main.matching++;
			else
				SessionAssistant.main.matching--;
		}
	}

	void OnDestroy()
	{
		matching = false;
	}
	
	private bool isBombPassed;

	
	void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "HorizontalBomb";
		birth = SessionAssistant.main.eventCount;
		AudioAssistant.Shot ("CreateCrossBomb");
	}
	
	
	IEnumerator DestroyChipFunction()
	{
		// Same event as creation: clearing the destroying flag leaves the chip live so it can be
		// destroyed later.
		if(birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		matching = true;
		
		// Si la bombe n est pas la dernière qui depend du vertical swipe;
		if(!isBombPassed)
		{
			GetComponent<Animation>().Play("HorizontalBump");
			AudioAssistant.Shot ("CrossBombCrush");
		}
		else
		{
			// Son de destruction normal si la bombe est dernier et qu'elle pete pour demarrer en swipe 
			AudioAssistant.Shot ("ChipCrush");
		}
		// Coordinates are read before ParentRemove detaches the chip from its slot.
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		chip.ParentRemove();
		yield return new WaitForSeconds(0.3f);
		int width = FieldAssistant.main.field.width;
		int height = FieldAssistant.main.field.height;
		
		if(!isBombPassed)
		{
			if(GameTypeManager.Instance.isLinkGame())
				chip.SetScore (2);
		
			FieldAssistant.main.JellyCrush(sx,sy);
			
			Dictionary<Side, bool> sides = new Dictionary<Side, bool>();
			foreach(Side s in Utils.straightSides)
				sides.Add (s, true);
		
			// Every column of the bomb's row except its own; the bomb's own cell is crushed last,
			// after the object is destroyed.
			for(int x=0;x<width;x++)
			{
				if(x == sx)
					continue;
				Slot slot = FieldAssistant.main.GetSlot (x, sy);
				FieldAssistant.main.BlockCrush(x, sy, false);
				FieldAssistant.main.JellyCrush(x, sy);
				
				if(slot && slot.GetChip())
				{
					slot.GetChip().SetScore (2);
					slot.GetChip().DestroyChip();
				}
			}
		
			AnimationAssistant.main.Explode(transform.position, 5, 10);
			yield return new WaitForSeconds (0.1f);
			matching = false;
			while(GetComponent<Animation>().isPlaying)
				yield return 0;
		
			Destroy (gameObject);
			
			FieldAssistant.main.BlockCrush(sx,sy, false);
			FieldAssistant.main.JellyCrush(sx,sy);
		}
		else
		{
			matching = false;
			// Falling arc: downward speed grows by 20 per second up to 40, while the random
			// impulse plus the chip's stored impulse pushes sideways and up, both scaled by the
			// growing local scale; the object is destroyed once it is below y = -10.
			float velocity = 0;
			Vector3 impuls = new Vector3(Random.Range (-3f,3f), Random.Range (1f,5f), 0);


			impuls += chip.impulse ;
			chip.impulse = Vector3.zero;
	
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			sprite.sortingLayerName = "Foreground";
			float rotationSpeed = Random.Range (-720f,720f);
			float growSpeed = Random.Range (0.2f,0.8f);
			
			while(transform.position.y > -10)
			{
				velocity += Time.deltaTime * 20;
				velocity = Mathf.Min (velocity, 40);
				transform.position += impuls * Time.deltaTime * transform.localScale.x;
				transform.position -= Vector3.up * Time.deltaTime * velocity * transform.localScale.x;
				
				transform.Rotate(0,0,rotationSpeed * Time.deltaTime);
				transform.localScale += Vector3.one * growSpeed * Time.deltaTime;
				
				yield return 0;
			}
		
			Destroy (gameObject);
		}
	}
	
	IEnumerator CutChipFunction()
	{
		// Clears the row at once, at score 1 per chip, without detaching the bomb or waiting.
		GetComponent<Animation>().Play("HorizontalBump");
		AudioAssistant.Shot ("CrossBombCrush");
		
		int width = FieldAssistant.main.field.width;
		int height = FieldAssistant.main.field.height;
		
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		for(int x=0;x<width;x++)
		{
			if(x == sx)
				continue;
			Slot slot = FieldAssistant.main.GetSlot (x, sy);
			FieldAssistant.main.BlockCrush(x, sy, false);
			FieldAssistant.main.JellyCrush(x, sy);
			
			if(slot && slot.GetChip())
			{
				slot.GetChip().SetScore(1);
				slot.GetChip().DestroyChip();
			}
		}
		
		AnimationAssistant.main.Explode(transform.position, 5, 10);
		yield return new WaitForSeconds (0.1f);
	}
	
	public void PassTheBomb()
	{
		// The early return keeps repeated calls from toggling the children again.
		if(isBombPassed)
			return;
		isBombPassed = true;
		for(int i=0;i<transform.childCount;i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void UnPassTheBomb()
	{
		if(!isBombPassed)
			return;
		isBombPassed = false;
		for(int i=0;i<transform.childCount;i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
