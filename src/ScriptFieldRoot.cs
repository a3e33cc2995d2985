/*
 * Abstract serializable base without methods, holding a GameObject, the strings ty and field, and
 * singleton lookup settings.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ScriptFieldRoot {
	
	public GameObject mb;
		
	public string ty;
	
	public string field;
	
	public bool isSingleton;
	public string singletonTy;
	public string singletonInstance;
	public string singletonField;	
}
