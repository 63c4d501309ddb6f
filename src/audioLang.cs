/*
 * Serializable per-language audio data: a name, audio clips and integer levels.
 */
using System;

[Serializable]
public class audioLang{
	public string name;
	public UnityEngine.AudioClip[] clips;
	public int[] levels;
}
