/*
 * Serializable settings for one frame sequence, holding texture frames, an optional sound, a
 * sizing rect, preview and trigger options, with no logic of its own.
 */
using System;
using UnityEngine;

[Serializable]public class FrameSequence{
	//sequence Variables. this is a class of variables per sequence.
	
	public Texture2D[] frames;
	public AudioClip sound;
	public bool oneShot;
	public int Volume;
	public string source=string.Empty;
	public bool reSize;
	public Rect size = new Rect(0,0,1,1);
	public bool preview;
	public int prew_frame;
	public bool showList =true;
	public int trigOpt;
	public GameObject trigObj;
	public String trigMsg="Hello Earth";
	public String trigVal="1";
	public int MessageType;
	public int trigtip;
	public int onFrame;
}
