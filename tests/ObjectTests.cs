/*
 * Drives DM_object through the player loop at a fixed step and checks what it draws, plays and
 * sends. The tests cover frame timing and play modes, main and interactive audio, hiding, start
 * and stop calls, clicks and touches through a Raycaster camera, alpha-based hit tests, and frame
 * triggers aimed at other objects. BuildObject gives each object a textured quad face with a walk
 * main sequence at 4 fps and a jump interactive sequence. Drawn reads the texture name currently
 * on that face.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ObjectTests : StoryScene
{
	// An object whose face (its intObject, or the object itself with ownFace) is a 1 x 1 quad at x,
	// playing "walk" at 4 frames a second.
	static DM_object BuildObject(string name, float x, bool ownFace = false)
	{
		GameObject o = Make(name, null, true, typeof(DM_object));
		DM_object obj = Get<DM_object>(o);
		// With ownFace the object's own GameObject is the face, which lets the click test below
		// hit a root object; otherwise a child named face is made.
		obj.intObject = ownFace ? o : Make("face", o, true);
		obj.intObject.AddComponent(typeof(MeshRenderer));
		obj.intObject.renderer.sharedMaterial = new Material("Unlit/Transparent");
		obj.intObject.transform.position = new Vector3(x, 0, 0);
		obj.intObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		obj.objMesh = (MeshRenderer)obj.intObject.renderer;
		obj.fps = 4;
		// Each sequence slot is added before images are loaded into its index 0.
		obj.TryAddMainLoop();
		obj.LoadImagesIntoMain(0, "walk");
		obj.TryAddInterLoop();
		obj.LoadImagesIntoInter(0, "jump");
		return obj;
	}

	/// <summary>
	/// Names such as w0 or j1 in the assertions are these texture names, one per frame of walk or
	/// jump.
	/// </summary>
	static string Drawn(DM_object obj) => obj.intObject.renderer.sharedMaterial.mainTexture.name;

	static void BuildCamera(int mode)
	{
		// The camera starts inactive and is activated only after its Raycaster mode is set, so the
		// mode is in place when the components first run.
		GameObject cam = Make("camera", null, false, typeof(Camera), typeof(Raycaster));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		Get<Raycaster>(cam).mode = mode;
		cam.SetActiveRecursively(true);
	}

	/// <summary>
	/// Eight frames of 0.125 s run through walk, then through jump at index 1. Mode 0 wraps back to
	/// w0, while mode 2 holds j1 and clears doAnimate.
	/// </summary>
	[Theory]
	[InlineData(0, "w0 w0 w1 w1 w2 j0 j1 w0")]
	[InlineData(2, "w0 w0 w1 w1 w2 j0 j1 j1")]
	public void FramesFollowTimeAndEachPassEndsByPlayMode(int playMode, string frames)
	{
		DM_object obj = BuildObject("hero", 0);
		obj.TryAddMainLoop();
		obj.LoadImagesIntoMain(1, "jump");
		obj.main_playmode = playMode;
		List<string> drawn = new List<string>();
		for (int i = 0; i < 8; i++)
		{
			PlayerLoop.Frame(dt);
			drawn.Add(Drawn(obj));
		}
		Assert.Equal(frames, string.Join(" ", drawn));
		Assert.Equal(playMode != 2, obj.playInfo.doAnimate);
	}

	/// <summary>
	/// Mode 0 plays with no clip at volume 1 and no loop. Mode 1 loops oneclip_m at 0.9. Mode 2
	/// loops the sequence's own sound, whose Volume 40 gives 0.4.
	/// </summary>
	[Theory]
	[InlineData(0, null, 1f)]
	[InlineData(1, "all", 0.9f)]
	[InlineData(2, "walk", 0.4f)]
	public void MainAudioFollowsItsMode(int mode, string clip, float volume)
	{
		DM_object obj = BuildObject("hero", 0);
		obj.audiomode_m = mode;
		obj.oneclip_m = new AudioClip { name = "all" };
		obj.mainLoop[0].sound = new AudioClip { name = "walk" };
		obj.mainLoop[0].Volume = 40;
		PlayerLoop.Frame(dt);
		Assert.Equal(clip, obj.player.clip?.name);
		Assert.Equal(volume, obj.player.volume, 3);
		Assert.Equal(mode != 0, obj.player.loop);
		Assert.True(obj.player.isPlaying);
	}

	/// <summary>
	/// Mode 1 plays oneclip_i at audioVol_i 50, giving 0.5. Mode 2 plays the interactive sequence's
	/// sound at its Volume 30, giving 0.3.
	/// </summary>
	[Theory]
	[InlineData(1, "tap", 0.5f)]
	[InlineData(2, "jump", 0.3f)]
	public void InteractiveAudioFollowsTheInteractiveMode(int mode, string clip, float volume)
	{
		DM_object obj = BuildObject("hero", 0);
		obj.audiomode_i = mode;
		obj.audioVol_i = 50;
		obj.oneclip_i = new AudioClip { name = "tap" };
		obj.intrLoop[0].sound = new AudioClip { name = "jump" };
		obj.intrLoop[0].Volume = 30;
		PlayerLoop.Frame(dt);
		obj.RegisterMouseClick();
		Assert.Equal(clip, obj.player.clip.name);
		Assert.Equal(volume, obj.player.volume, 3);
	}

	[Fact]
	public void HideModesHideTheFace()
	{
		DM_object onStart = BuildObject("a", 0), before = BuildObject("b", 0), after = BuildObject("c", 0);
		onStart.hideOnStart = true;
		before.hideObject = hider.before;
		after.hideObject = hider.after;
		PlayerLoop.Frame(dt);
		Assert.False(onStart.objMesh.enabled);
		Assert.False(onStart.interactOnClick);
		Assert.True(before.hidden);
		Assert.False(before.intObject.renderer.enabled);
		Assert.False(after.hidden);
		after.CheckHiddingStatus("end");
		Assert.True(after.hidden);
	}

	[Fact]
	public void StartAndStopCallsPickTheSequence()
	{
		DM_object obj = BuildObject("hero", 0);
		obj.TryAddMainLoop();
		obj.LoadImagesIntoMain(1, "jump");
		PlayerLoop.Frame(dt);
		obj.StartMain(1);
		PlayerLoop.Frame(dt);
		Assert.Equal("j0", Drawn(obj));
		obj.StartMain();
		PlayerLoop.Frame(dt);
		Assert.Equal("w0", Drawn(obj));
		obj.StartInter();
		PlayerLoop.Frame(dt);
		Assert.Equal("interactive", obj.animationPlaying);
		obj.StopInter();
		// A coroutine's first step runs inside StartCoroutine, so TestPlay's effect shows with no
		// frame in between.
		obj.StartCoroutine(obj.TestPlay(0, 1, 2));
		Assert.Equal("main", obj.animationPlaying);
		Assert.Equal("j0", Drawn(obj));
	}

	/// <summary>
	/// Mode 0 taps with a mouse click and mode 1 with a touch. Screen point (400, 300) lands on
	/// hero at x 0 and (556, 300) on the owl at x 3.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void AClickOnTheObjectPlaysItsInteractiveSequenceOnceThenMainAgain(int mode)
	{
		BuildCamera(mode);
		DM_object obj = BuildObject("hero", 0), owl = BuildObject("owl", 3, true);
		void Tap(float x)
		{
			if (mode == 0)
				PlayerLoop.Click(x, 300);
			else
				PlayerLoop.Touch(x, 300);
			PlayerLoop.Frame(dt);
		}
		Run(0.25f);
		Tap(400);
		Assert.Equal("interactive", obj.animationPlaying);
		Run(0.75f);
		Assert.Equal("main", obj.animationPlaying);
		// A root object, its own face, takes the click too.
		Tap(556);
		Assert.Equal("interactive", owl.animationPlaying);
		// A click before the trigger has played is ignored and leaves the next click free.
		Run(0.5f);
		obj.useTriger = obj.triggerOnClick = true;
		Tap(400);
		Assert.Equal("main", obj.animationPlaying);
		obj.triggerPlayed = true;
		Tap(400);
		Assert.Equal("interactive", obj.animationPlaying);
	}

	/// <summary>
	/// Points 390 and 410 both lie on the hero's face, but only the texel under 410 is opaque.
	/// </summary>
	[Fact]
	public void WithAlphaDependantOnlyAnOpaqueTexelTakesTheClick()
	{
		BuildCamera(0);
		DM_object obj = BuildObject("hero", 0);
		obj.alphaDependant = true;
		Run(0.25f);
		PlayerLoop.Click(390, 300);
		PlayerLoop.Frame(dt);
		Assert.Equal("main", obj.animationPlaying);
		PlayerLoop.Click(410, 300);
		PlayerLoop.Frame(dt);
		Assert.Equal("interactive", obj.animationPlaying);
	}

	/// <summary>
	/// trigOpt 2 sends a plain message, and trigOpt 3 sends one whose MessageType 0 to 3 carries
	/// the ID, an int, a float or a string. trigOpt 5 only logs. The receiver's console output is
	/// what gets counted.
	/// </summary>
	[Theory]
	[InlineData(2, 0, "Receive", "", "I have just received message from your object")]
	[InlineData(3, 0, "ReceiveID", "", "object ID=7")]
	[InlineData(3, 1, "ReceiveInt", "5", "int <5>")]
	[InlineData(3, 2, "ReceiveFloat", "2.5", "float <2.5>")]
	[InlineData(3, 3, "ReceiveString", "hi", "it says: hi")]
	[InlineData(5, 0, "a note", "", "CheckTriggers () > a note")]
	public void AFrameTriggerReachesItsTargetOncePerFrame(int option, int type, string msg, string value, string logged)
	{
		GameObject receiver = Make("receiver", null, true, typeof(xTestReceiver));
		DM_object obj = BuildObject("hero", 0);
		obj.object_ID = 7;
		FrameSequence walk = obj.mainLoop[0];
		walk.trigOpt = option;
		walk.MessageType = type;
		walk.trigMsg = msg;
		walk.trigVal = value;
		walk.trigObj = receiver;
		walk.onFrame = 1;
		obj.debug = true;
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// 0.625 s keeps walk frame 1 on screen for two steps, so Assert.Single shows the trigger
		// fires on the first step only.
		Run(0.625f);
		Console.SetOut(console);
		Assert.Single(Regex.Matches(log.ToString(), Regex.Escape(logged)));
	}

	[Fact]
	public void TriggersStartAnAnimationAndPlayAnotherObject()
	{
		GameObject dancer = Make("dancer", null, true, typeof(Animation));
		DM_object other = BuildObject("other", 3);
		other.hideObject = hider.before;
		DM_object obj = BuildObject("hero", 0);
		obj.TryAddMainLoop();
		obj.LoadImagesIntoMain(1, "jump");
		// trigOpt 4 plays the animation named in trigVal on trigObj.
		obj.mainLoop[0].trigOpt = 4;
		obj.mainLoop[0].trigObj = dancer;
		obj.mainLoop[0].trigVal = "wave";
		obj.mainLoop[0].onFrame = 1;
		FrameSequence jump = obj.mainLoop[1];
		// The jump trigger sends ReceiveTriggered with "interactive" to the hidden object, which
		// shows it and starts its interactive sequence.
		jump.trigOpt = 3;
		jump.MessageType = 3;
		jump.trigMsg = "ReceiveTriggered";
		jump.trigVal = "interactive";
		jump.trigObj = other.gameObject;
		jump.onFrame = 1;
		// 0.625 s reaches walk frame 1 but not the jump, and the further 0.375 s reaches jump
		// frame 1.
		Run(0.625f);
		Assert.True(Get<Animation>(dancer).IsPlaying("wave"));
		Assert.True(other.hidden);
		Run(0.375f);
		Assert.False(other.hidden);
		Assert.True(other.intObject.renderer.enabled);
		Assert.Equal("interactive", other.animationPlaying);
	}
}
