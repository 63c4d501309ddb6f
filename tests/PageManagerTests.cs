/*
 * Drives stories built by BuildStory through the player loop at 0.125 s a frame. The tests cover
 * the start-up choice of saved languages and the single overlay, and page turns through the next
 * and back GUI buttons behind the fade. They also cover the level load after the last page or the
 * menu button, and narration per language. Finally they check the editor calls that edit subtitle
 * rects, languages and the page list, including renaming by position.
 */
using UnityEngine;
using Xunit;

public class PageManagerTests : StoryScene
{
	[Fact]
	public void StartPicksSavedLanguagesAddsOneOverlayAndShowsPageOneAlone()
	{
		// The saved prefs name the second narration (de) and the second subtitle language
		// (Deutsch), hence index 1 for both.
		PlayerPrefs.SetString("audioLanguage", "de");
		PlayerPrefs.SetString("subtitleLanguage", "Deutsch");
		DM_pageManager pm = BuildStory(3);
		pm.language.Add(new LanguageFile { name = "English" });
		pm.language.Add(new LanguageFile { name = "Deutsch" });
		PlayerLoop.Frame(dt);
		Assert.Equal(1, pm.defAudi);
		Assert.Equal(1, pm.defLang);
		Assert.Same(Camera.main, pm.camc);
		Assert.Equal(new[] { true, false, false }, Shown(pm));
		Assert.False(pm.changing_page);
		Assert.True(pm.over.enabled);
		overlaus first = pm.over;
		// With pTransition 0, SetOverlays keeps the existing overlay and disables it rather than
		// adding another.
		pm.pTransition = 0;
		pm.SetOverlays();
		Assert.Same(first, pm.over);
		Assert.False(pm.over.enabled);
	}

	[Fact]
	public void ButtonsTurnPagesBehindAFade()
	{
		DM_pageManager pm = BuildStory(2);
		pm.useTitles = true;
		pm.AddNewLanguage();
		pm.language[0].txt = new[] { "one", "two" };
		Run(3);
		ClickNext(pm);
		Assert.True(pm.changing_page);
		Assert.Equal(1, pm.curEditScene);
		// One second in, the old page still shows under a rising fade, and its subtitle's alpha is
		// the inverse of the overlay's.
		Run(1);
		Assert.Equal(new[] { true, false }, Shown(pm));
		Assert.InRange(pm.over.aleph, 0.5f, 0.99f);
		var subtitle = GUI.boxes.Single(b => b.text == "one");
		Assert.Equal(1 - pm.over.aleph, subtitle.color.a, 3);
		// By two seconds the page has switched, changing_page has cleared and exEditScene holds
		// the page now shown.
		Run(1);
		Assert.Equal(new[] { false, true }, Shown(pm));
		Assert.False(pm.changing_page);
		Assert.Equal(1, pm.exEditScene);
		Run(2.5f);
		Assert.Equal(0, pm.over.aleph);
		ClickBack(pm);
		Run(2.5f);
		Assert.Equal(new[] { true, false }, Shown(pm));
	}

	[Fact]
	public void NoTurnWhileChangingOrWithoutManual()
	{
		DM_pageManager pm = BuildStory(3);
		Run(3);
		// The second click comes while the first turn is still changing, so curEditScene stays 1.
		ClickNext(pm);
		ClickNext(pm);
		Assert.Equal(1, pm.curEditScene);
		Run(3);
		// With allowManual false the button starts no turn at all.
		pm.allowManual = false;
		ClickNext(pm);
		Assert.Equal(1, pm.curEditScene);
		Assert.False(pm.changing_page);
	}

	[Fact]
	public void PastTheLastPageTheStoryFadesAndLoadsItsLevel()
	{
		// With one page, Next goes past the end: at 0.5 s the fade is partway up with no level
		// loaded, and by 1.25 s loLevel has loaded.
		DM_pageManager pm = BuildStory(1);
		Run(3);
		ClickNext(pm);
		Run(0.5f);
		Assert.Null(Application.loadedLevelName);
		Assert.InRange(pm.over.aleph, 0.5f, 1f);
		Run(0.75f);
		Assert.Equal("the_end", Application.loadedLevelName);
	}

	[Fact]
	public void NarrationOfTheNewPagePlaysInTheChosenLanguageAfterTheOldFades()
	{
		// Narration("de", 70, 50, 30) gives clips de_1 to de_3. Turning to page 2 plays de_2 at 50
		// / 100 = 0.5. The next turn first fades de_2 down, then starts de_3 at 0.3.
		PlayerPrefs.SetString("audioLanguage", "de");
		DM_pageManager pm = BuildStory(3);
		Run(3);
		ClickNext(pm);
		AudioSource voice = Get<AudioSource>(pm.gameObject);
		Assert.Equal("de_2", voice.clip.name);
		Assert.Equal(0.5f, voice.volume, 3);
		Assert.True(voice.isPlaying);
		Run(3);
		ClickNext(pm);
		Run(0.5f);
		Assert.Equal("de_2", voice.clip.name);
		Assert.InRange(voice.volume, 0.1f, 0.3f);
		Run(1);
		Assert.Equal("de_3", voice.clip.name);
		Assert.Equal(0.3f, voice.volume, 3);
	}
}

public class StoryEditingTests : StoryScene
{
	[Fact]
	public void SubtitlesAreReadFromTheirFileAndTheShownPageIsDrawn()
	{
		// AddNewLanguage numbers its entries, so the second is Language2. SetLanguageNameFromFile
		// then takes the name and subtitle lines from the lang_de asset.
		PlayerPrefs.SetString("subtitleLanguage", "Deutsch");
		DM_pageManager pm = BuildStory(2);
		pm.useTitles = true;
		pm.AddNewLanguage();
		pm.AddNewLanguage();
		Assert.Equal("Language2", pm.language[1].name);
		pm.language[1].txt_asset = (TextAsset)Resources.Load("lang_de", typeof(TextAsset));
		pm.SetLanguageNameFromFile(1);
		Assert.Equal("Deutsch", pm.language[1].name);
		Assert.Equal(new[] { "Es war einmal", "Ende" }, pm.language[1].txt);
		pm.language[1].pos[0] = new Rect(5, 6, 7, 8);
		// Only the shown page's subtitle is drawn, at that page's rect in the chosen language.
		PlayerLoop.Frame(dt);
		var box = GUI.boxes.Single(b => b.text != null);
		Assert.Equal("Es war einmal", box.text);
		Assert.Equal(new Rect(5, 6, 7, 8), box.position);

		// Called with its default argument, this leaves language 0 with language 1's first-page
		// rect.
		pm.LanguageAsLanguages(default);
		Assert.Equal(new Rect(5, 6, 7, 8), pm.language[0].pos[0]);
		// MakeAllThisSubsSameSize changes language 1 only, so language 0 keeps (50, 150, 450, 100)
		// for page 2. MakeAllSubsSameSize then covers every language.
		pm.MakeAllThisSubsSameSize(new Rect(1, 1, 1, 1));
		Assert.Equal(new[] { new Rect(1, 1, 1, 1), new Rect(1, 1, 1, 1) }, pm.language[1].pos);
		Assert.Equal(new Rect(50, 150, 450, 100), pm.language[0].pos[1]);
		pm.MakeAllSubsSameSize(new Rect(2, 2, 2, 2));
		Assert.All(pm.language.SelectMany(l => l.pos), r => Assert.Equal(new Rect(2, 2, 2, 2), r));
		// Removing language 0 moves defLang from 1 to 0, so it still points at Deutsch.
		pm.RemoveLanguage(0);
		Assert.Equal("Deutsch", pm.language.Single().name);
		Assert.Equal(0, pm.defLang);
	}

	[Fact]
	public void MenuButtonFadesThenLoadsTheMenuLevel()
	{
		DM_pageManager pm = BuildStory(1);
		// With additiveButton, a GUI button at the top centre fades out and loads _menu.
		pm.additiveButton = true;
		Run(3);
		ClickGui(Screen.width / 2, 10);
		Run(0.5f);
		Assert.Null(Application.loadedLevelName);
		Assert.InRange(pm.over.aleph, 0.5f, 1f);
		Run(0.75f);
		Assert.Equal("_menu", Application.loadedLevelName);
	}

	[Fact]
	public void PagesAreCopiedMovedDeletedRenamedShownAndHidden()
	{
		DM_pageManager pm = BuildStory(3);
		PlayerLoop.Frame(dt);
		GameObject first = pm.page[0], second = pm.page[1];
		// The copy is a new object named and indexed for position 3 and parented to the manager.
		pm.CopyToNewPage(3);
		Assert.Equal("page_4", pm.page[3].name);
		Assert.Equal(3, Get<DM_page>(pm.page[3]).index);
		Assert.Same(pm.transform, pm.page[3].transform.parent);
		Assert.NotSame(first, pm.page[3]);

		// Moving swaps list entries and renames them by their new position. Visibility stays with
		// the object, so the shown page now sits second.
		pm.MovePageUp(0);
		Assert.Equal(new[] { second, first }, pm.page.Take(2));
		Assert.Equal(new[] { "page_1", "page_2" }, new[] { second.name, first.name });
		Assert.Equal(new[] { false, true, false, false }, Shown(pm));
		pm.MovePageDown(1);
		Assert.Equal(new[] { first, second }, pm.page.Take(2));
		Assert.Equal(new[] { true, false, false, false }, Shown(pm));
		// Deleting destroys the page object and renames the remaining pages by position.
		pm.DeletePage(1);
		Assert.True(second == null);
		Assert.Equal(new[] { "page_1", "page_2", "page_3" }, pm.page.Select(p => p.name));
		Assert.Equal(2, pm.pages);

		pm.OnlineAllPagesEditor();
		Assert.Equal(new[] { true, true, true }, Shown(pm));
		pm.HideAllPagesEditor();
		Assert.Equal(new[] { false, false, false }, Shown(pm));
		pm.curEditScene = 2;
		pm.onlineCurrentEditor();
		Assert.Equal(new[] { false, false, true }, Shown(pm));

		// DirtyEdit applies useOrto and ortoSize to the camera.
		pm.useOrto = true;
		pm.ortoSize = 7;
		pm.DirtyEdit();
		Assert.True(pm.camc.orthographic);
		Assert.Equal(7, pm.camc.orthographicSize);

		// The second DoMatDir call finds the folder already present and does not throw.
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		pm.DoMatDir();
		pm.DoMatDir();
		Assert.True(Directory.Exists(Path.Combine(Application.dataPath, "Resources", "mat_tale")));
	}
}
