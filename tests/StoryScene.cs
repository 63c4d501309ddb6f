using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes as a scene file holds them and runs the stand-in's player loop; each test starts
/// from a cleared engine.
/// </summary>
public abstract class StoryScene
{
	protected const float dt = 0.125f;

	protected StoryScene() => PlayerLoop.Reset();

	protected static GameObject Make(string name, GameObject parent, bool active, params Type[] components) => Program.Make(name, parent, active, components);

	protected static T Get<T>(GameObject g) where T : Component => (T)g.GetComponent(typeof(T));

	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += dt)
			PlayerLoop.Frame(dt);
	}

	// A mouse click at a GUI point (y from the top), taken by the next frame.
	protected static void ClickGui(float x, float y)
	{
		PlayerLoop.Click(x, Screen.height - y);
		PlayerLoop.Frame(dt);
	}

	protected static audioLang Narration(string name, params int[] levels) => new audioLang
	{
		name = name,
		levels = levels,
		clips = levels.Select((l, i) => new AudioClip { name = name + "_" + (i + 1) }).ToArray()
	};

	/// <summary>A camera tagged MainCamera, and a story "tale" with its pages page_1… hidden.</summary>
	protected static DM_pageManager BuildStory(int pages)
	{
		GameObject cam = Make("camera", null, true, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject story = Make("tale", null, true, typeof(DM_pageManager), typeof(DM_audion));
		DM_pageManager pm = Get<DM_pageManager>(story);
		pm.storyName = "tale";
		pm.pTransition = 1;
		pm.playFromStart = true;
		pm.loLevel = "the_end";
		pm.pages = pages;
		pm.dm_audion = Get<DM_audion>(story);
		pm.aLanguage.Add(Narration("en", 80, 60, 40));
		pm.aLanguage.Add(Narration("de", 70, 50, 30));
		for (int i = 1; i <= pages; i++)
			pm.page.Add(Make("page_" + i, story, false, typeof(DM_page)));
		return pm;
	}

	protected static bool[] Shown(DM_pageManager pm) => pm.page.Select(p => p.activeInHierarchy).ToArray();

	protected static void ClickNext(DM_pageManager pm) => ClickGui(Screen.width - 40, pm.GUIposY + 10);

	protected static void ClickBack(DM_pageManager pm) => ClickGui(30, pm.GUIposY + 10);
}
