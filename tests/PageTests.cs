/*
 * Checks DM_page on a one-page story. The tests cover the background's material, its size and
 * placement before the camera, UV flips and preset animations, and foreground layers with their
 * materials, flips, visibility and UV animation. They also cover creating, filling, sizing and
 * removing interactive objects. AddLayer builds a foreground layer as the editor does: the object,
 * its fore entry with the bg texture, then SetForegroundImage for that index.
 */
using UnityEngine;
using Xunit;

public class PageTests : StoryScene
{
	readonly DM_pageManager pm;
	readonly GameObject page;
	readonly DM_page dp;

	public PageTests()
	{
		pm = BuildStory(1);
		page = pm.page[0];
		dp = Get<DM_page>(page);
	}

	GameObject AddLayer()
	{
		GameObject f = Make("fore", page, true, typeof(MeshRenderer), typeof(DM_planeProportion));
		dp.foregroundObject.Add(f);
		dp.fore.Add(new imgProps { aObject = f, proportion = Get<DM_planeProportion>(f), aTexture = (Texture2D)Resources.Load("bg", typeof(Texture2D)) });
		dp.SetForegroundImage(dp.fore.Count - 1);
		return f;
	}

	[Fact]
	public void BackgroundGetsItsMaterialAndFillsTheCameraView()
	{
		GameObject back = Make("background", page, true, typeof(MeshRenderer), typeof(DM_planeProportion));
		dp.backOb = back;
		// Materials are named role_pg_pageNumber_storyName, here background_pg_1_tale.
		dp.LoadAssignImage("bg");
		Material mat = back.renderer.sharedMaterial;
		Assert.Equal("background_pg_1_tale", mat.name);
		Assert.Same(dp.backImg, mat.mainTexture);
		Assert.Equal(new Vector3(2, 1, 1), dp.backPlane.tempSize);
		Run(3 * dt);
		// The plane sits d = 1.31 in front of the camera at z −10, and r = 2·d·tan(30°) ≈ 1.513.
		// The x scale is tempSize x 2 × r × 800/600 × 0.1 ≈ 0.403, and the z scale is r × 0.1 ≈
		// 0.151.
		float d = 0.3f + 0.01f + 1, r = MathF.Tan(MathF.PI / 6) * d * 2;
		Assert.Equal(-10 + d, back.transform.position.z, 4);
		Assert.Equal(2 * r * 800 / 600 * 0.1f, back.transform.localScale.x, 4);
		Assert.Equal(r * 0.1f, back.transform.localScale.z, 4);

		// backDepth 2 replaces the 1 in d, giving 2.31. ResetDepthSize then sets the distance back
		// to 1.
		dp.backDepth = 2;
		dp.UpdatePlanePos();
		Assert.Equal(-10 + 2.31f, back.transform.position.z, 4);
		dp.ResetDepthSize();
		Assert.Equal(1, dp.backPlane.distance);
		Assert.Equal(-10 + d, back.transform.position.z, 4);
		// The plane follows the camera's x and y on the next frame.
		Camera.main.transform.position = new Vector3(1, 2, -10);
		Run(dt);
		Assert.Equal((1f, 2f), (back.transform.position.x, back.transform.position.y));

		// flipX mirrors u with a scale of −1 and an offset of 1.
		dp.backObMat = mat;
		dp.flipX = true;
		dp.ResetUVprops();
		Assert.Equal(new Vector2(-1, 1), mat.mainTextureScale);
		Assert.Equal(new Vector2(1, 1), mat.mainTextureOffset);
	}

	/// <summary>
	/// Presets 0 and 1 scroll u or v alone, and 2 and 3 scroll diagonally in opposite v directions.
	/// Preset 4 grows the scale instead of moving the offset.
	/// </summary>
	[Theory]
	[InlineData(0, 0.1875f, 0f, 1f)]
	[InlineData(1, 0f, 0.1875f, 1f)]
	[InlineData(2, 0.25f, 0.25f, 1f)]
	[InlineData(3, 0.25f, -0.25f, 1f)]
	[InlineData(4, 0f, 0f, 1.1875f)]
	public void BackgroundUvPresetsMoveTheMaterialOverTime(int preset, float u, float v, float scale)
	{
		dp.backObMat = new Material("Unlit/Texture");
		dp.anim_back_index = 1;
		dp.uvAnimIndex = preset;
		dp.uvAnimSpeed = 0.5f;
		Run(0.5f);
		Assert.Equal(new Vector2(u, v), dp.backObMat.mainTextureOffset);
		Assert.Equal(new Vector2(scale, scale), dp.backObMat.mainTextureScale);
	}

	[Fact]
	public void ForegroundLayersAreSizedFlippedShownAndCleared()
	{
		GameObject a = AddLayer(), b = AddLayer();
		Assert.Equal("fore_pg_1_tale", a.renderer.sharedMaterial.name);
		Assert.Equal(new Vector3(0.2f, 0.1f, 0.1f), b.transform.localScale);
		Assert.Equal(b.transform.localScale, dp.fore[1].proportion.tempSize);

		// Each flip toggles the sign of its axis's scale, and ResetFlips restores (1, 1).
		dp.FlipImageX(0);
		dp.FlipImageY(0);
		Assert.Equal(new Vector2(-1, -1), a.renderer.sharedMaterial.mainTextureScale);
		dp.FlipImageX(0);
		Assert.Equal(new Vector2(1, -1), a.renderer.sharedMaterial.mainTextureScale);
		dp.ResetFlips(0);
		Assert.Equal(new Vector2(1, 1), a.renderer.sharedMaterial.mainTextureScale);

		dp.fore[1].actif = false;
		b.SetActiveRecursively(false);
		// Showing activates every layer, even one whose actif is false.
		dp.ShowHideForegrounds(true);
		Assert.True(a.activeSelf && b.activeSelf);
		dp.ShowHideForegrounds(false);
		Assert.False(a.activeSelf || b.activeSelf);

		dp.RemoveForeground(1);
		Assert.True(b == null);
		AddLayer();
		dp.ClearForegrounds();
		Assert.Empty(dp.foregroundObject);
		Assert.Empty(dp.fore);
		Assert.True(a == null);
	}

	[Fact]
	public void ForegroundAnimationAnimatesItsOwnCopyOfTheMaterial()
	{
		GameObject a = AddLayer();
		Material shared = a.renderer.sharedMaterial;
		// Here animUV exists only after the second EditForegroundAnimation call.
		dp.EditForegroundAnimation(0);
		Assert.Null(dp.fore[0].animUV);
		dp.EditForegroundAnimation(0);
		DM_simpleUVanim anim = dp.fore[0].animUV;
		anim.anim_options_index = 1;
		anim.uvAnimSpeed = 0.5f;
		// The animation works on its own material and puts it on the renderer, so the shared
		// material's offset stays (1, 1).
		Run(0.5f);
		Assert.NotSame(shared, anim.backObMat);
		Assert.Same(anim.backObMat, a.renderer.sharedMaterial);
		Assert.Equal(new Vector2(1, 1), shared.mainTextureOffset);
		Assert.Equal(new Vector2(1.1875f, 0), anim.backObMat.mainTextureOffset);
		dp.RemoveForegroundAnimation(0);
		Assert.False(dp.fore[0].hasAnimation);
		Assert.Null(a.GetComponent(typeof(DM_simpleUVanim)));
	}

	[Fact]
	public void InteractiveObjectsAreCreatedFilledAndRemoved()
	{
		// interactiveID 4 becomes the object's ID, and the name uses the next number,
		// interactive_5.
		pm.interactiveID = 4;
		dp.CreateInteractiveObject();
		GameObject o = dp.iObject[0];
		DM_object obj = dp.iObject_p[0];
		Assert.Equal("interactive_5", o.name);
		Assert.Equal(4, obj.object_ID);
		Assert.Same(page.transform, o.transform.parent);

		// Two main loops minus index 1 leaves one, with scrollPos_m resized alongside.
		obj.TryAddMainLoop();
		obj.TryAddMainLoop();
		obj.TryRemoveMainLoop(1);
		obj.TryAddInterLoop();
		Assert.Equal(1, obj.mainLoops);
		Assert.Single(obj.scrollPos_m);
		obj.LoadImagesIntoMain(0, "walk");
		obj.LoadImagesIntoInter(0, "jump");
		obj.LoadImagesIntoTrigger("jump");
		Assert.Equal(new[] { "w0", "w1", "w2" }, obj.mainLoop[0].frames.Select(f => f.name));
		Assert.Equal(2, obj.intrLoop[0].frames.Length);
		Assert.Equal("jump", obj.trigLoop.source);
		// After the loads, the object's scale is 0.1 on each axis.
		Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), o.transform.localScale);

		obj.intObject = Make("face", o, true, typeof(MeshRenderer));
		obj.intObject.renderer.sharedMaterial = new Material("Unlit/Transparent");
		obj.RefreshLayer();
		Assert.Same(obj.mainLoop[0].frames[0], obj.intObject.renderer.sharedMaterial.mainTexture);
		// ReSize takes the interactive sequence's rect: x and y become the position, and width and
		// height become the x and y scale, with z scale kept at 0.1.
		obj.intrLoop[0].size = new Rect(1, 2, 3, 4);
		obj.ReSize();
		Assert.Equal(new Vector3(1, 2, 0), o.transform.position);
		Assert.Equal(new Vector3(3, 4, 0.1f), o.transform.localScale);
		obj.TryRemoveInterLoop(0);
		Assert.Equal(0, obj.intrLoops);

		// Removing destroys the object and drops its DM_object entry.
		dp.RemoveInteractive(0);
		Assert.True(o == null);
		Assert.Empty(dp.iObject_p);
	}
}
