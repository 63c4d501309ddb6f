using System;
using UnityEngine;

/// <summary>
/// Holds the playback state of a DM_object: which sequence plays, its frame and how far it is.
/// </summary>
[Serializable]public class plInfo{
	public bool doAnimate;
	public int animID;
	public int framePos;
	public int frameNums;
	/// <summary>
	/// How far the sequence has played, 0 to 100; 100 ends the pass.
	/// </summary>
	public int percentage;
}
