/*
 * Serializable menu data: laang is a language with an icon, stori holds one story's texts, scene,
 * images and subtitles, and subStuff holds one subtitle entry.
 */
using System;
using UnityEngine;

[Serializable]
public class laang {
	public string name;
	public Texture2D icon;
}

[System.Serializable]
public class stori {
	public string name = string.Empty;
	public string shortDescription = string.Empty;
	public string longDescription = string.Empty;
	public bool available;
	public string sceneName = string.Empty;
	public int storyState;
	public Texture2D iconImg;
	public Texture2D smalImg;
	public Texture2D bigImg;
	public Texture2D prewImg;
	/// <summary>
	/// DM_menu.SetSubtitleArraySize replaces this whole array.
	/// </summary>
	public subStuff[] subtitles;
	public bool hasSubsLoaded;
}

[System.Serializable]
public class subStuff {
	public string name;
	public string shortDescription;
	public string longDescription;
}
