using System;
using UnityEngine;

/// <summary>
/// Identifies a scene object by label, kind, unique id and prototype id.
/// </summary>
[Serializable]public class InfoTag:MonoBehaviour{
	public string Label,Kind;
	public int uid;
	public int PrototypeId;
	//This class will contain all the Variables that are/can be attached to 
	//this Game Object.

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
