/*
 * Exercises DM_menu's editing of its story and language lists and checks how selectedEdit follows
 * removals: it stays put when a later story goes and moves with its story when an earlier one
 * goes.
 */
using Xunit;

public class MenuTests : StoryScene
{
	[Fact]
	public void EditsStoriesLanguagesAndSubtitleSlots()
	{
		DM_menu menu = Get<DM_menu>(Make("menu", null, true, typeof(DM_menu)));
		menu.AddNewStory();
		menu.AddNewStory();
		Assert.Equal(new[] { "Story_1", "Story_2" }, menu.stories.Select(s => s.name));
		Assert.Equal(1, menu.selectedEdit);
		menu.SetSubtitleArraySize(2);
		Assert.Equal(2, menu.stories[1].subtitles.Length);
		menu.ClearSpecificStory(1);
		Assert.Equal("Story_1", menu.stories.Single().name);
		Assert.Equal(0, menu.selectedEdit);
		menu.AddNewStory();
		menu.AddNewStory();
		menu.AddNewStory();
		menu.selectedEdit = 0;
		menu.ClearSpecificStory(1);
		Assert.Equal(0, menu.selectedEdit);
		// Trace: the stories are Story_1, Story_3 and Story_4 with index 2 on Story_4, and
		// removing index 0 leaves index 1, still Story_4.
		menu.selectedEdit = 2;
		menu.ClearSpecificStory(0);
		Assert.Equal("Story_4", menu.stories[menu.selectedEdit].name);
		menu.ClearAllStories();
		Assert.Empty(menu.stories);
		menu.AddNewLanguage();
		Assert.Equal("Language_0", menu.languages.Single().name);
		menu.ClearAllLanguages();
		Assert.Empty(menu.languages);
		// A frame runs with a one-entry storyStates, and the assertion below expects four entries
		// afterwards.
		menu.storyStates = new[] { "Available" };
		UnityEngine.PlayerLoop.Frame(dt);
		Assert.Equal(4, menu.storyStates.Length);
	}
}
