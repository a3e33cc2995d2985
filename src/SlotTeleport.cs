using UnityEngine;

public class SlotTeleport : MonoBehaviour {
	
	public Slot target;
	public Slot slot;

	public int  targetID;

	protected float lastTime = -10f;
	protected float delay = 0.15f;


	protected virtual void Start () {
		// With the bot playing, the throttle is effectively removed.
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

		if(GameTypeManager.Instance.isMatchGame() || GameTypeManager.Instance.IsSlide || GameTypeManager.Instance.IsSame)
		{
			GameObject obj = ContentAssistant.main.GetItem("TeleportTop",target.transform.position);
			obj.name = "TeleportTop";
			obj.transform.parent = target.transform;
			obj.transform.localPosition = Vector3.zero;
		}
		if(GameTypeManager.Instance.isLinkGame()){

			if(GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter ||
			   GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
			{
				GameObject obj2 = ContentAssistant.main.GetItem("TeleportBottom", target.transform.position);
				obj2.name = "TeleportBottom";
				obj2.transform.parent = slot.transform;
				obj2.transform.localPosition = Vector3.zero;
				GameObject obj = ContentAssistant.main.GetItem("TeleportTop", target.transform.position);
				obj.name = "TeleportTop";
				obj.transform.parent = target.transform;
				obj.transform.localPosition = Vector3.zero;
			}
			else
			{
			GameObject obj = ContentAssistant.main.GetItem("Teleport",target.transform.position);
			obj.name = "Teleport";
			obj.transform.parent = slot.transform;
			obj.transform.localPosition = Vector3.zero;
			GameObject  obj1 = ContentAssistant.main.GetItem("Teleport",target.transform.position);
			obj1.name = "Teleport";
			obj1.transform.parent = target.transform;
			obj1.transform.localPosition = Vector3.zero;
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

		// Only a chip that has settled on this slot is teleported, not one still animating in.
		if(slot.GetChip().transform.position != slot.transform.position)
			return;


		// Allows at most one teleport per delay from this cell.
		if(lastTime+delay > Time.time)
			return;
		lastTime = Time.time;


		AnimationAssistant.main.TeleportChip(slot.GetChip(),target);
	}


	/// <summary>
	/// IDs are 1-based, 12 per row, counting rows from the top, then flipped so y counts from the
	/// bottom. Example: ID 14 gives x 1, row 1 from top, so y = height-2 (7 on a 9-tall board).
	/// </summary>
	public static int2 ConvertIDtoPosition(int teleportID){
		int2 result = new int2();

		result.y = Mathf.FloorToInt(1f*(teleportID-1)/12f);
		
		result.x = teleportID-1 - result.y*12;
		
		result.y = LevelProfile.main.height-result.y-1;
		
		return result;
	}
}
