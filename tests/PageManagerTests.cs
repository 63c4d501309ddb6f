using UnityEngine;
using Xunit;

public class PageManagerTests : StoryScene
{
	[Fact]
	public void StartPicksSavedLanguagesAddsOneOverlayAndShowsPageOneAlone()
	{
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
		Run(1);
		Assert.Equal(new[] { true, false }, Shown(pm));
		Assert.InRange(pm.over.aleph, 0.5f, 0.99f);
		var subtitle = GUI.boxes.Single(b => b.text == "one");
		Assert.Equal(1 - pm.over.aleph, subtitle.color.a, 3);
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
		ClickNext(pm);
		ClickNext(pm);
		Assert.Equal(1, pm.curEditScene);
		Run(3);
		pm.allowManual = false;
		ClickNext(pm);
		Assert.Equal(1, pm.curEditScene);
		Assert.False(pm.changing_page);
	}

	[Fact]
	public void PastTheLastPageTheStoryFadesAndLoadsItsLevel()
	{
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
