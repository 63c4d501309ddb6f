using UnityEngine;

/// <summary>
/// Does the engine's part for a small story: builds the scene as a scene file would hold it, then
/// runs the stand-in's player loop and prints what the scripts did.
/// Arguments, all optional: the Assets folder, the audio language (en, de) and the subtitle
/// language (English, Deutsch).
/// </summary>
public static class Program
{
	/// <summary>
	/// Each frame lasts an eighth of a second, a power of two, so Run adds it without rounding:
	/// Run(3) runs 24 frames and Run(1) runs 8.
	/// </summary>
	const float dt = 0.125f;
	static DM_pageManager story;
	static DM_object owl;

	public static void Main(string[] args)
	{
		Application.dataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "Assets");
		// What the menu scene saves before the story starts.
		PlayerPrefs.SetString("audioLanguage", args.Length > 1 ? args[1] : "en");
		PlayerPrefs.SetString("subtitleLanguage", args.Length > 2 ? args[2] : "English");
		BuildScene();

		Run(3);
		Report("start");
		PlayerLoop.Click(Screen.width / 2, Screen.height / 2);
		Run(dt);
		Report("click on the owl");
		Run(1);
		Report("after the hoot");
		for (int turn = 1; Application.loadedLevelName == null && turn <= story.page.Count; turn++)
		{
			// On the 800 x 600 screen this clicks at x 760. GUI rectangles count y from the top,
			// so GUI.Button sees this point at y = GUIposY + 10.
			PlayerLoop.Click(Screen.width - 40, Screen.height - story.GUIposY - 10);
			Run(3);
			Report(">");
		}
		Console.WriteLine("level loaded: " + Application.loadedLevelName);
	}

	// An object as a scene holds it: its components added while it is inactive, then shown if active.
	public static GameObject Make(string name, GameObject parent, bool active, params Type[] components)
	{
		GameObject g = new GameObject(name);
		// A new object starts active, so it is switched off first and AddComponent calls no
		// OnEnable. Each script then gets a single OnEnable from SetActiveRecursively, once all
		// its components exist.
		g.SetActiveRecursively(false);
		g.transform.parent = parent?.transform;
		foreach (Type t in components)
			g.AddComponent(t);
		// Under an inactive parent, as with the backgrounds under the pages, this makes the object
		// active itself but calls no OnEnable until the parent turns active.
		if (active)
			g.SetActiveRecursively(true);
		return g;
	}

	static void BuildScene()
	{
		GameObject cam = Make("Main Camera", null, true, typeof(Camera), typeof(Raycaster));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);

		GameObject forest = Make("forest", null, true, typeof(DM_pageManager), typeof(DM_audion));
		story = (DM_pageManager)forest.GetComponent(typeof(DM_pageManager));
		story.storyName = "forest";
		story.playFromStart = true;
		story.pTransition = 1;
		story.useTitles = true;
		story.loLevel = "menu";
		story.dm_audion = (DM_audion)forest.GetComponent(typeof(DM_audion));
		// DM_audion plays clips[chapter] at levels[chapter] * 0.01, so index 0 in English gives
		// en_page_1 at volume 0.80.
		foreach (string lang in new[] { "en", "de" })
			story.aLanguage.Add(new audioLang
			{
				name = lang,
				clips = Enumerable.Range(1, 3).Select(n => new AudioClip { name = lang + "_page_" + n }).ToArray(),
				levels = new[] { 80, 70, 90 }
			});

		for (int n = 1; n <= 3; n++)
		{
			GameObject page = Make("page_" + n, forest, false, typeof(DM_page));
			story.page.Add(page);
			DM_page dp = (DM_page)page.GetComponent(typeof(DM_page));
			dp.backOb = Make("background", page, true, typeof(MeshRenderer), typeof(DM_planeProportion));
			dp.backDepth = 12;
			((DM_planeProportion)dp.backOb.GetComponent(typeof(DM_planeProportion))).distance = 12;
			dp.LoadAssignImage("forest/bg_" + n);
		}

		GameObject owlOb = Make("interactive_1", story.page[0], true, typeof(DM_object));
		owl = (DM_object)owlOb.GetComponent(typeof(DM_object));
		owl.intObject = Make("owl", owlOb, true, typeof(MeshRenderer));
		owl.intObject.renderer.sharedMaterial = (Material)Resources.Load("mat_forest/owl", typeof(Material));
		// Physics treats each rendered object as a 10 x 10 quad divided down by localScale, so the
		// owl answers clicks within 0.5 units of its position in x and y.
		owl.intObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		owl.fps = 4;
		owl.TryAddMainLoop();
		owl.LoadImagesIntoMain(0, "owl/idle");
		owl.TryAddInterLoop();
		owl.LoadImagesIntoInter(0, "owl/hoot");
		FrameSequence hoot = owl.intrLoop[0];
		hoot.trigOpt = 3;
		hoot.MessageType = 3;
		hoot.trigMsg = "ReceiveString";
		hoot.trigVal = "hoo-hoo";
		hoot.trigObj = Make("listener", null, true, typeof(xTestReceiver));
		hoot.onFrame = 1;

		foreach (string file in new[] { "english", "deutsch" })
		{
			story.AddNewLanguage();
			story.language[story.language.Count - 1].txt_asset = (TextAsset)Resources.Load("subtitles/" + file, typeof(TextAsset));
			story.SetLanguageNameFromFile(story.language.Count - 1);
		}
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += dt)
			PlayerLoop.Frame(dt);
	}

	static void Report(string step)
	{
		string page = story.page.FirstOrDefault(p => p.activeInHierarchy)?.name;
		AudioSource voice = (AudioSource)story.GetComponent(typeof(AudioSource));
		string narration = voice && voice.isPlaying ? voice.clip.name + " at volume " + voice.volume.ToString("0.00") : "none";
		// If no text box was drawn in the last frame's OnGUI, FirstOrDefault gives a default tuple
		// and the subtitle prints as empty.
		string subtitle = GUI.boxes.FirstOrDefault(b => b.text != null).text;
		Console.WriteLine(step + ": " + page + " shown, narration " + narration + ", subtitle \"" + subtitle + "\"");
		if (owl.gameObject.activeInHierarchy)
			Console.WriteLine("  owl: " + owl.animationPlaying + " sequence, frame " + owl.intObject.renderer.sharedMaterial.mainTexture.name);
	}
}
