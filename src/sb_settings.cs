/*
 * Serializable story settings: id, name, description, language and subtitle choices, cover
 * textures, page count and a prefab folder path.
 */
using System;
using UnityEngine;

[Serializable]public class sb_settings{
	//This class will contain all the Game Settings
	public int storyID = 0;
	public string storyName = "NEW story";
	public string storyDescription;
	public string[] languages;
	public int language=0;
	public Texture2D sb_cover;
	public Texture2D sb_coverBig;
	public string[] subtitles;
	public int subtitle=0;
	public int pages;	
	public string prefabsLocation = "Assets/_Storybook/Editor/res/prefabs/";
}
