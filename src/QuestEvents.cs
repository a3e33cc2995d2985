/*
 * Mirrors player-preference values into game-service event counters. Each property subscribes to
 * its preference in Start and, on every change, bumps the shared changed counter and replaces its
 * pending action. Once signed in, Connected loads the events, and onSyncEvents stores each
 * matching server value as that property's baseline. LateUpdate runs the pending actions only
 * after the counter has stopped moving between two frames, sending the growth above the baseline.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;

public class QuestEvents : MonoBehaviour {
	
	[System.Serializable]
	public class Props : PropRoot {
		public ScriptFieldPlayerPreference pref;
		
		public override void Start(QuestEvents q) {
			
			this.q = q;
			// Subscribing and then pushing the current value queues the starting value for the
			// first apply.
			pref.f.onchange+=changed;
			changed(pref.f.val);
		}
		
		public override string name ()
		{
			return pref.field;
		}
	}


	[System.Serializable]
	public class PropsMoney : PropRoot {
		public ScriptFieldPlayerPreferenceTransaction pref;
		[Header("on track soit ses dépenses, soit le cumul des gains d'argent")]
		public bool depense;
		
		public override void Start(QuestEvents q) {
			
			this.q = q;
			pref.f.onchange+=changed_;
			changed_(pref.f.val);
		}
		
		public override string name ()
		{
			return pref.field;
		}
		void changed_(int val) {
			// With depense set only spent counts; otherwise spent plus the current value, so spent
			// 30 and val 70 give 100.
			int accumulatedGain = depense ? pref.f.spent : pref.f.spent + val;
			changed(accumulatedGain);
		}
	}
	[System.Serializable]
	public class PropsArray : PropRoot {
		public ScriptFieldPlayerPreferenceArrayInt pref;
		public int index;
		
		public override void Start(QuestEvents q) {
			
			this.q = q;
			pref.f.onchange+=changed_;
			changed(pref.f[index]);
		}
		public void  changed_(int i , int v) {
			if (i== index)
				changed(v);
		}
		
		public override string name ()
		{
			return pref.field + "["+index+"]";
		}
	}
	
	public abstract class PropRoot {
		[QuestEvent] 
		public string vnt;
		protected QuestEvents q;

		public bool debug;

		public abstract void Start(QuestEvents q);
		
		int exValue;
		bool synchronized;
		
		
		public void Sync(GameServices.Events.Event evnt){
			synchronized = true;
			// The server's value becomes the baseline, so only growth beyond it is sent.
			exValue = (int)evnt.value;
			
		}
		
		
		
		Action currentAction = delegate() {};
		
		/// <summary>
		/// Each call replaces the pending action, so only the latest value is sent: with exValue
		/// 10, changed(12) then changed(15) sends one increment of 5. Values at or below exValue
		/// send nothing.
		/// </summary>
		public void changed(int i) {
			q.changed++;
			
			currentAction = delegate() {
				if (i > exValue) {

					if (debug)
						Debug.Log ("[Events]" + name() +" take value "+i+" (before : "+exValue+")");

					PluginScript.Instance.SendServicesEvent(vnt,i - exValue);
					exValue = i;
				}
			};
		}
		
		public void apply() {
			
			// A property whose event never matched in onSyncEvents stays unsynchronized and never
			// sends.
			if(synchronized)
				if(currentAction!=null) {
				
				currentAction();
				currentAction = null;
			}
		}

		public abstract string name();
	}
	
	
	public IEnumerable<PropRoot> properties {
		get {
			foreach(Props p in propertiesSimple)
				yield return p;
				foreach(PropsArray p in propertiesArray)
					yield return p;	
				
			foreach(PropsMoney p in propertiesTransaction)
				yield return p;
		}
	}

    public List<Props> propertiesSimple;
    public List<PropsMoney> propertiesTransaction;
    public List<PropsArray> propertiesArray;

    bool synchronized;

	[HideInInspector]
	public int changed;

	
	
	void onSyncEvents(int code,List<GameServices.Events.Event> events) {
		Debug.Log ("Events Loaded");
		synchronized = true;
		// Each property resolves its vnt name to an Android id; if several loaded events carry
		// that id, the last Sync wins.
		foreach(PropRoot p in properties) {
			string eventId = PluginScript.Instance.idandroid_of_event(p.vnt);
			foreach(GameServices.Events.Event e in events) {
				if (e.id==eventId)  {	
					p.Sync(e);
				}
			}
			
			
		}
		
	}
	
	int lastSync;
	int lastFrame;
	void LateUpdate(){
		if (!synchronized)
			return;
		// A counter of 3 on one frame and still 3 on the next triggers one apply pass; a counter
		// still rising waits.
		if (lastFrame == changed && lastSync < changed) { // syncs state on same frame
			lastSync = changed;
			foreach (PropRoot p in properties) {
				p.apply ();
			}
		}
		lastFrame = changed;
	}


	void Start(){
		// Returns before any property starts, so nothing is tracked when
		// AndroidPlugin.Core.IsAmazon() is true.
		if (AndroidPlugin.Core.IsAmazon())
			return ;
		

		
		
		if(GameServices.isSignedIn())
			Connected();
		else
		CollectionEventManager.eventGameServices_onSignInSucceeded += Connected;
		
		
		changed = 0;
		foreach (PropRoot p in  properties)
			p.Start(this);
	}
		
		
		void Connected ()
		{
			Debug.Log ("Events Connected");
			 GameServices.Events.load (true);
			// The result handler is added after the load call, once however often Connected runs.
			CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
			CollectionEventManager.eventGameServices_onQuestEventResult += onSyncEvents;
		}

		void OnDestroy ()
		{
			CollectionEventManager.eventGameServices_onSignInSucceeded -= Connected;
			CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
		}
}
