/*
 * Serializable language data: a name, a text asset, and arrays of rects and strings.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageFile{
	public string name;
	public TextAsset txt_asset;
	public Rect[] pos;
	public string[] txt;
}
