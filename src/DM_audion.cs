using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays each page's narration in the chosen audio language; it sits on the story object beside
/// DM_pageManager and reads its narration settings from it.
/// </summary>
[Serializable]
public class DM_audion : MonoBehaviour
{
	public virtual IEnumerator ChangeToChapter(int chapter)
	{
		DM_pageManager story = (DM_pageManager)this.GetComponent(typeof(DM_pageManager));
		AudioSource player = (AudioSource)this.GetComponent(typeof(AudioSource));
		if (player == null)
		{
			player = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
			player.playOnAwake = false;
			player.audio.rolloffMode = AudioRolloffMode.Linear;
		}
		// The narration playing fades out at fadeSpeed per second, a step a frame.
		while (story.audioFade && player.isPlaying && player.volume > 0)
		{
			player.volume -= story.fadeSpeed * Time.deltaTime;
			yield return null;
		}
		audioLang narration = story.aLanguage[story.defAudi];
		player.clip = narration.clips[chapter];
		// Levels are kept as 0 to 100 and scaled to 0 to 1, as DM_object does.
		player.volume = narration.levels[chapter] * 0.01f;
		player.Play();
	}
}
