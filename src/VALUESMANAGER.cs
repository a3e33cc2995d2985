using UnityEngine;
using System.Collections.Generic;

namespace PRIBETEC {

	/// <summary>
	/// Link engine state: the chain being drawn and what the super bombs of that chain destroy.
	/// One per scene, made on first use.
	/// </summary>
	public class VALUESMANAGER : MonoBehaviour {

		static VALUESMANAGER instance;
		public static VALUESMANAGER Instance {
			get {
				if (instance == null) instance = new GameObject("VALUESMANAGER").AddComponent<VALUESMANAGER>();
				return instance;
			}
		}

		public List<Chip> SelectedChips = new List<Chip>();
		public List<Chip> SuperBombDestroyChip = new List<Chip>();
		public List<Slot> SuperBombDestroyBlock = new List<Slot>();
		public List<Slot> SuperBombDestroyJelly = new List<Slot>();

		void Awake() {
			if (instance == null) instance = this;
		}
	}
}
