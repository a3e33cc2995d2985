/*
 * Moves chips from this slot to a linked target slot. Start finds the own Slot, then Initialize
 * turns targetID into a grid position, marks that slot as a teleport target with this slot as its
 * parent, and adds visual pieces chosen by game type and skin. Each frame, Update teleports the
 * chip here once it has settled, gravity is allowed, the target has no chip and neither slot has a
 * block, at most once per delay.
 */
using UnityEngine;

public class SlotTeleport : MonoBehaviour {
	
	public Slot target;
	public Slot slot;

	public int  targetID;

	protected float lastTime = -10f;
	protected float delay = 0.15f;


	protected virtual void Start () {
		// With the bot active the delay drops to 0.0001 s, so chips can move almost every frame.
		if(BadAssBot.ins.isBotActive){
			delay = 0.0001f;
		}
		slot = GetComponent<Slot>();
		Initialize();
	}

	protected virtual void Initialize(){
		int2 pos = ConvertIDtoPosition(targetID);
		target = FieldAssistant.main.GetSlot(pos.x,pos.y);
		target.teleportTarget = true;
		target.parentTeleport = slot;

		// Match, slide and same game types put a TeleportTop piece on the target only; link games
		// pick their pieces by skin below.
		if(GameTypeManager.Instance.isMatchGame() || GameTypeManager.Instance.IsSlide || GameTypeManager.Instance.IsSame)
		{
			GameObject teleportTop = ContentAssistant.main.GetItem("TeleportTop",target.transform.position);
			teleportTop.name = "TeleportTop";
			teleportTop.transform.parent = target.transform;
			teleportTop.transform.localPosition = Vector3.zero;
		}
		if(GameTypeManager.Instance.isLinkGame()){

			if(GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter ||
			   GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
			{
				GameObject teleportBottom = ContentAssistant.main.GetItem("TeleportBottom", target.transform.position);
				teleportBottom.name = "TeleportBottom";
				teleportBottom.transform.parent = slot.transform;
				teleportBottom.transform.localPosition = Vector3.zero;
				GameObject teleportTop = ContentAssistant.main.GetItem("TeleportTop", target.transform.position);
				teleportTop.name = "TeleportTop";
				teleportTop.transform.parent = target.transform;
				teleportTop.transform.localPosition = Vector3.zero;
			}
			else
			{
			GameObject slotTeleport = ContentAssistant.main.GetItem("Teleport",target.transform.position);
			slotTeleport.name = "Teleport";
			slotTeleport.transform.parent = slot.transform;
			slotTeleport.transform.localPosition = Vector3.zero;
			GameObject  targetTeleport = ContentAssistant.main.GetItem("Teleport",target.transform.position);
			targetTeleport.name = "Teleport";
			targetTeleport.transform.parent = target.transform;
			targetTeleport.transform.localPosition = Vector3.zero;
			}
		}
	}

	protected virtual void Update () {
		if(!target)
			return;

		if(!SessionAssistant.main.CanIGravity())
			return;

		if(!slot.GetChip())
			return;

		if(target.GetChip())
			return;

		if(slot.GetBlock())
			return;
		
		if(target.GetBlock())
			return;

		// A chip still travelling to this slot waits until it sits exactly on the slot position.
		if(slot.GetChip().transform.position != slot.transform.position)
			return;


		// E.g. lastTime 5.0 and delay 0.15: no teleport before 5.15.
		if(lastTime+delay > Time.time)
			return;
		lastTime = Time.time;


		AnimationAssistant.main.TeleportChip(slot.GetChip(),target);
	}


	/// <summary>
	/// IDs are 1-based and run across rows of 12 columns; e.g. ID 14 on a level of height 9 gives y
	/// = floor(13/12) = 1 and x = 13 - 12 = 1, then y = 9 - 1 - 1 = 7.
	/// </summary>
	public static int2 ConvertIDtoPosition(int teleportID){
		int2 result = new int2();

		result.y = Mathf.FloorToInt(1f*(teleportID-1)/12f);
		
		result.x = teleportID-1 - result.y*12;
		
		// Flips the row so that the first ID row maps to row height - 1.
		result.y = LevelProfile.main.height-result.y-1;
		
		return result;
	}
}
