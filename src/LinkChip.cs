/*
 * Link-game chip that finds groups and paths of touching same-id chips and handles its own
 * selection, destruction and super-bomb effects. tas fills each chip's neighbour list from the
 * eight surrounding cells and splits the board into connected groups. The path methods work on one
 * such group and read those neighbour lists, so tas must run first. DestroyChip either crushes a
 * covering block or clears the chip from the field grid and hands off to a DestroyChipFunction
 * receiver, and may launch BoomDatSuperBomb against the chips and slots listed in VALUESMANAGER.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIBETEC;

public class LinkChip : Chip 
{
	private List<LinkChip> memesvoisins;
	private bool tmpfuckpicked;
	private bool forcingAlpha;
	private SpriteRenderer ren;
	private float waitSugarAnim;
	private float maxAlpha = 1;
	private bool canPlaySugarAnim = true;

	/// <summary>
	/// Index to offset: 0 (-1,0), 1 (-1,+1), 2 (0,+1), 3 (+1,+1), 4 (+1,0), 5 (+1,-1), 6 (0,-1), 7
	/// (-1,-1). Any other index leaves the offset at zero, which lands on this chip's own slot and
	/// so returns null.
	/// </summary>
	public LinkChip voisin(int i)
	{
		int X = parentSlot.slot.x;
		int Y = parentSlot.slot.y;

		int dx = 0;
		int dy = 0;
		// check vert
		if(i==0 || i==1 || i==7)
			dx = -1;
		if(i==2 || i==6)
			dx = 0;
		if(i==3 || i==4 || i==5)
			dx = 1;

		// check horz
		if(i==1 || i==2 || i==3)
			dy = 1;
		if(i==4 || i==0)
			dy = 0;
		if(i==5 || i==6 || i==7)
			dy = -1;

		Slot slot = FieldAssistant.main.GetSlot (X + dx, Y + dy);
		if (slot && slot.GetChip ())
		{
			LinkChip otherChip = slot.GetChip ().GetComponent<LinkChip>();
			if (otherChip && otherChip != this)
				return otherChip;
		}

		return null;
	}

	/// <summary>
	/// Same mapping as voisin, but the slot is returned whether or not it holds a chip; an index
	/// outside 0..7 gives this chip's own slot.
	/// </summary>
	public Slot voisinSlot(int i)
	{

		int X = parentSlot.slot.x;
		int Y = parentSlot.slot.y;

		int dx = 0;
		int dy = 0;
		// check vert
		if(i==0 || i==1 || i==7)
			dx = -1;
		if(i==2 || i==6)
			dx = 0;
		if(i==3 || i==4 || i==5)
			dx = 1;

		// check horz
		if(i==1 || i==2 || i==3)
			dy = 1;
		if(i==4 || i==0)
			dy = 0;
		if(i==5 || i==6 || i==7)
			dy = -1;

		Slot slot = FieldAssistant.main.GetSlot (X + dx, Y + dy);
		if (slot)
		{			
			return slot;
		}

		return null;
	}

	public static List<LinkChip> allLinksChips()
	{
		List<LinkChip> list = new List<LinkChip>();
		for (int x=0; x<FieldAssistant.main.field.width; x++)
		{
			for (int y=0; y<FieldAssistant.main.field.height; y++)
			{
				Slot slot = FieldAssistant.main.GetSlot (x, y);
				if (slot && slot.GetChip ())
				{
					LinkChip chip = slot.GetChip().GetComponent<LinkChip>();
					if(chip)
						if(!chip.GetComponent<StoneChip>() && !chip.GetComponent<Block>() || chip.GetComponent<Branch>())
							list.Add (chip);
				}
			}
		}
		return list;
	}
	
	public static List<List<LinkChip>> tas(bool colorFilter = false)
	{
		// On met a jour les voisins de nos chips
		foreach (LinkChip chip in allLinksChips())
		{
			chip.memesvoisins = new List<LinkChip>();
		}

		foreach (LinkChip chip in allLinksChips ())
		{
			for (int i=0; i<8; i++)
			{
				LinkChip voisin = chip.voisin(i);
				if(voisin && voisin.id == chip.id)
				{
					// With the filter on, a neighbour is linked only while its id still has a
					// positive target count.
					if(colorFilter)
					{
						if(SessionAssistant.main.countOfEachTargetCount[voisin.id] > 0)
							chip.memesvoisins.Add (voisin);
					}
					else
						chip.memesvoisins.Add (voisin);
				}
			}		
		}

		List<LinkChip> pas_encores_places = allLinksChips ();
		List<List<LinkChip>> tas = new List<List<LinkChip>>();
		// Each pass seeds a group with the first unplaced chip and pulls in everything reachable
		// through neighbour lists, removing each placed chip from the pending list.
		while (pas_encores_places.Count != 0)
		{
			List<LinkChip> nouveauTas = new List<LinkChip>();
			LinkChip chip = pas_encores_places[0];
			pas_encores_places.Remove(chip);
			nouveauTas.Add (chip);
			chip.add_edges(pas_encores_places, nouveauTas);
			tas.Add(nouveauTas);
		}
		return tas;
	}

	/// <summary>
	/// Depth-first flood fill; skipping neighbours already in the group ends the recursion on
	/// cycles.
	/// </summary>
	private void add_edges(List<LinkChip> pas_encores_places, List<LinkChip> tas)
	{
		if(memesvoisins == null)
			return;

		foreach(LinkChip m in memesvoisins)
		{
			if(!tas.Contains(m))
			{
				pas_encores_places.Remove(m);
				tas.Add (m);
				m.add_edges(pas_encores_places, tas);
			}
		}
	}


	/// <summary>
	/// Exhaustive longest simple path, counted in chips, trying every start and every unvisited
	/// neighbour, so the cost grows fast with group size. Example: chips A-B-C in a row give 3.
	/// </summary>
	public static int taillepluslongchemin(List<LinkChip> tas)
	{
		int n = 0;
		foreach(LinkChip i in tas)
		{
			LinkChip begin = i;
			List<LinkChip> restants = tas.FindAll(x => x != begin);
			n = Mathf.Max(n, 1 + taillepluslongchemin(begin, restants));
		}
		return n;
	}
	/// <summary>
	/// Each step passes a copy without the chosen neighbour, so no chip repeats on one path.
	/// </summary>
	private static int taillepluslongchemin(LinkChip m, List<LinkChip> tas)
	{
		int n = 0;
		if(m.memesvoisins == null)
			return n; 

		foreach(LinkChip i in m.memesvoisins)
		{
			LinkChip voisin = i;
			if(tas.Contains(voisin))
			{
				List<LinkChip> restants = tas.FindAll(x => x != voisin);
				n = Mathf.Max(n, 1 +taillepluslongchemin(voisin, restants));
			}
		}
		return n;
	}

	/// <summary>
	/// The picked flag marks chips on the current path; each start is marked, searched and
	/// unmarked, and the search ends early once a path covers the whole group.
	/// </summary>
	public static List<LinkChip> pluslongchemin(List<LinkChip> tas)
	{
		List<LinkChip> max = null;

		foreach(LinkChip l in tas)
			l.tmpfuckpicked = false;

		foreach (LinkChip i in tas)
		{
			i.tmpfuckpicked = true;
			List<LinkChip> path = pluslongchemin(i, tas, 0);
			i.tmpfuckpicked = false;

			if(max == null || path.Count >= max.Count)
			{
				// The start goes last, so the list runs from the far end back to the start.
				path.Add (i);
				max = path;
			}
			if(max.Count == tas.Count)
				return max;
		}
		return max;
	}

	/// <summary>
	/// Each child is appended after its own sub-path. Example: chain A-B-C searched from A gets [C]
	/// back from B and makes [C,B]. Ties use &gt;=, so a later branch of equal length wins.
	/// </summary>
	private static List<LinkChip> pluslongchemin(LinkChip m, List<LinkChip> tas, int lenght)
	{
		List<LinkChip> selection = new List<LinkChip>();

		// At depth 10 the search switches to a greedy walk along the first free neighbour until
		// none is left, which bounds the cost.
		if(lenght == 10)
		{
			LinkChip start;
			do
			{
				start = m;
				if(m.memesvoisins != null)
				{
					foreach(LinkChip v in m.memesvoisins)
					{
						if(!v.tmpfuckpicked)
						{
							v.tmpfuckpicked = true;
							selection.Add(v);
							m = v;
							break;
						}
					}
				}
			}
			while(m != start);
			// Freed again, as the branching below does, so siblings and later starts may use them.
			foreach(LinkChip v in selection)
				v.tmpfuckpicked = false;
			selection.Reverse ();
			return selection;
		}

		if(m.memesvoisins != null)
		{
			foreach(LinkChip v in m.memesvoisins)
			{
				if(!v.tmpfuckpicked)
				{
					v.tmpfuckpicked = true;
					List<LinkChip> candidat = pluslongchemin(v, tas, lenght + 1);
					v.tmpfuckpicked = false;
					if(candidat.Count >= selection.Count)
					{
						candidat.Add (v);
						selection = candidat;
					}
				}
			}
		}
		return selection;
	}
	
	public override void Flashing(int eventCount)
	{
		StartCoroutine(FlashingUntil(eventCount));
	}
	
	protected override IEnumerator FlashingUntil(int eventCount)
	{
		GetComponent<Animation>().Play("Flashing");
		// Flashes until another event happens or any chip is selected; the this-check then exits
		// if the chip was destroyed meanwhile.
		while(eventCount == SessionAssistant.main.eventCount && VALUESMANAGER.Instance.SelectedChips.Count == 0)
			yield return 0;
		if(!this)
			yield break;
		// Stopping within 0.1 s of a loop start avoids freezing mid-flash; Select then puts back
		// the selected scale.
		while( GetComponent<Animation>()["Flashing"].time % GetComponent<Animation>()["Flashing"].length > 0.1f )
			yield return 0;
		GetComponent<Animation>()["Flashing"].time = 0;		
		yield return 0;
		GetComponent<Animation>().Stop("Flashing");
		if(selected)
			Select();
	}
	
	public override void DestroyChip()
	{
		// Repeat hits on a chip already being destroyed are ignored.
		if(!destroyable)
			return;
		if(destroing)
			return;

		GameManager.Instance.Plop(transform.parent.localPosition);

		// Si il y a une block dessus, c'est la block qui est detruite et pas la chip, ca explose pas sur cetet chip meme si c'est une super bombe
		// Par contre si il y a une block normal ET une super bombe (ie. les cases a 4 fraises) ca explose quand meme.
		if(parentSlot.slot.GetBlock())
		{
			parentSlot.slot.GetBlock().BlockCrush();
			if(BombC || BombH > 0 || BombS > 0 || BombV > 0)
				StartCoroutine(BoomDatSuperBomb());
		}
		else
		{
			if(BombC || BombH > 0 || BombS > 0 || BombV > 0)
				StartCoroutine(BoomDatSuperBomb());
		
			destroing = true;

			// The grid cell is set to -1 and the target count lowered only on this branch, so a
			// chip shielded by a block keeps both.
			FieldAssistant.main.field.chips[parentSlot.slot.x,parentSlot.slot.y] = -1;
			if(this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GameManager.Instance.KilledBlob(this.gameObject.GetComponent<SpriteRenderer>().sprite, this.transform.position, this.id, this.chipType );
			}

			if(id >= 0)
				SessionAssistant.main.countOfEachTargetCount[id]--;
			
			// Without a receiver the call is ignored.
			SendMessage("DestroyChipFunction", SendMessageOptions.DontRequireReceiver);
			selected = false;
		}
	}
	
	public override void Select()
	{
		selected = true;
		transform.localScale = new Vector2(0.9f,0.9f);
	}
	
	public override bool isSelected()
	{
		return selected;
	}
	
	public override void Deselect()
	{
		selected = false;
		transform.localScale = new Vector2(0.7f,0.7f);
	}
	
	public override void SetSuperBomb(int nbV, int nbH, int nbS, bool color)
	{
		BombV = nbV;
		BombH = nbH;
		BombS = nbS;
		BombC = color;
	}
	
	
	public override IEnumerator BoomDatSuperBomb()
	{
		foreach(Chip t in VALUESMANAGER.Instance.SuperBombDestroyChip)
		{
			Color col;

			// Ids from 1 to one below the palette length get their own colour; id 0 and anything
			// out of range get a random one.
			if(t.id > 0 && t.id < colors.Length)
				col = colors[t.id];
			else
				col = colors[Random.Range(0, colors.Length)];

			Lightning.CreateLightning(3, transform, t.transform, col);
		}
		
		AudioAssistant.Shot("ColorBombCrush");
		yield return new WaitForSeconds(0.3f);
		// Targets gone during the 0.3 s wait or no longer in a slot are skipped; an exception is
		// logged so the rest still go.
		foreach(Chip t in VALUESMANAGER.Instance.SuperBombDestroyChip)
		{
			if(!t)
				continue;
			if(!t.parentSlot)
				continue;
			if(!t.parentSlot.slot)
				continue;
			
			t.SetScore(1);
			Prefs.Instance.fruitCollected.val++;
			
			int x = 0;
			try
			{
				x = t.parentSlot.slot.x;
				int y = t.parentSlot.slot.y;
				
				t.DestroyChip();
			}
			catch(System.Exception e)
			{
				Debug.Log ("Could not block crush : "+e.ToString());
			}
		}
		
		foreach (Slot s in VALUESMANAGER.Instance.SuperBombDestroyBlock)
		{
			FieldAssistant.main.BlockCrush(s.x, s.y, false);
		}
		
		foreach (Slot s in VALUESMANAGER.Instance.SuperBombDestroyJelly)
		{
			FieldAssistant.main.JellyCrush(s.x, s.y);
		}
	}
	
	protected override void ChipMustDie(int x, int y)
	{
		Slot slot = FieldAssistant.main.GetSlot (x, y);
		if (slot)
		{
			if (slot.GetChip())
			{
				slot.GetChip ().SetScore(0.5f);
				slot.GetChip ().DestroyChip();
			}
			FieldAssistant.main.BlockCrush(x, y, false);
			FieldAssistant.main.JellyCrush(x, y);
		}
	}

	public void SetLinkScore(int index)
	{
		if(id < 0 || id > 6)
			return;
		
		// Example with scoreC = 10: indices 0-2 give 40, 3-5 give 60, 6-8 give 80.
		int points = SessionAssistant.scoreC * 4 + (index/3) * (SessionAssistant.scoreC*2);
		SessionAssistant.main.score+=points;
		// (index / 3) : scoreC*4 par les 3 premieres, scoreC*6 pour celles d'apres etc.
		ScoreBubble.Bubbling(points, transform, id );
	}

	public void ForceAlphaTo(bool forcing, float alpha = 1)
	{
		forcingAlpha = forcing;
		maxAlpha = alpha;
	}

	protected override void Awake ()
	{
		base.Awake ();
		ren = GetComponent<SpriteRenderer>();
	}

	protected override void Update ()
	{
		base.Update ();

		// Animation du sucre qui saute
		if(name == "Sugar" && GameTypeManager.Instance.isLinkGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter 
		   && canPlaySugarAnim && GetComponent<Animation>() && !GetComponent<Animation>().isPlaying)
		{
			// Once moves run out, stopAnimSugar clears canPlaySugarAnim and jumps stop for good.
			if(SessionAssistant.main.movesCount <= 0)
				stopAnimSugar ();

			// The timer only runs while no clip is playing, so a jump starts after more than 0.5 s
			// idle.
			waitSugarAnim += Time.deltaTime;

			if(waitSugarAnim > 0.5f && canPlaySugarAnim)				
			{
				GetComponent<Animation>().Play ("SugarJump");
				waitSugarAnim = 0;
			}
		}

		// In a tutorial a forced chip's alpha is capped at maxAlpha every frame; lower values are
		// left alone.
		if(TutorialManager.Instance.HasTuto() && forcingAlpha)
		{
			if(ren.color.a > maxAlpha)
			{
				ren.color = new Color(ren.color.r, ren.color.g, ren.color.b, maxAlpha);
			}
		
		}
	}

	public override void stopAnimSugar ()
	{
		if(name == "Sugar" && GameTypeManager.Instance.isLinkGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			canPlaySugarAnim = false;
			if(GetComponent<Animation>() 
			   && GetComponent<Animation>().GetClip("SugarJump") && GetComponent<Animation>().IsPlaying("SugarJump"))
			{
				GetComponent<Animation>().Stop ("SugarJump");
			}
		}
	}
}
