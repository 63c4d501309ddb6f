/*
 * Holds a story menu's story and language lists with the editor's current selection. AddNewStory
 * selects the new story, and ClearSpecificStory shifts the selection. ExecuteInEditMode lets Start
 * run in the editor too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class DM_menu:MonoBehaviour {
	public bool debug ;
	public List<stori> stories;
	public string[] storyStates = new string[]{"Available","Purchase","Download (FREE)","Coming Soon"};
	public int storyState;
	public bool addStory;
	public bool addLanguage;
	public bool addMain;
	public string[] menuTypes = new string[]{ "List", "Thumbs", "ThumbsBig", "Fancy", "Book Shelf" };
	public int menuType;
	public int selectedEdit;
	public List<laang> languages;
	public int selectedLanguage;
	public ConfigReader gett = new ConfigReader();
	public string[] storyEdits = new string[]{"general","detail"};
	public int srotyEditMode;
	
	public virtual void Start () {
		// Resets the state labels on start, overriding any values set in the inspector.
		storyStates = new string[]{"Available","Purchase","Download (FREE)","Coming Soon"};
	}
	
	public virtual void AddNewStory () {
		stories.Add(new stori());
		int ID = stories.Count-1;
		stories[ID] = new stori();
		// Names count from one: with two stories, the new one at index 2 becomes Story_3.
		stories[ID].name = "Story_"+stories.Count;
		stories[ID].shortDescription = string.Empty;
		stories[ID].longDescription = string.Empty;
		this.selectedEdit = ID;
	}
	
	public virtual void ClearAllStories () {
		stories.Clear();
	}
	
	public virtual void ClearSpecificStory (int id) {
		// The selection stays on the same story; when that story is removed it moves back one place
		// unless it was the first one. An id out of range throws in RemoveAt.
		if (id <= selectedEdit && selectedEdit > 0) selectedEdit--;
		stories.RemoveAt(id);
	}
	
	public virtual void AddNewLanguage () {
		languages.Add(new laang());
		 int ID = languages.Count-1;
		// Unlike stories, language names use the zero-based index, so the first one is Language_0.
		languages[ID].name = "Language_"+ID;		
	}
	
	public virtual void ClearAllLanguages () {
		languages.Clear();
	}
	
	public virtual void SetSubtitleArraySize (int iz) {
		// Replaces the selected story's subtitles with a new array of iz null entries and drops
		// the existing ones; selectedEdit must be a valid index.
		this.stories[selectedEdit].subtitles = new subStuff[iz];
	}
	
	public virtual void Main () {
	}
}
