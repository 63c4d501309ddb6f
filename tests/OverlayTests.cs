/*
 * Checks the overlaus fade. While the fade is seen, it draws ten black boxes reaching 10 px past
 * each screen edge. Each step changes aleph by speed × dt, and the first step runs inside
 * StartCoroutine: RemoveBlack(2) moves 0.25 per step until aleph is 0 and the boxes stop, and
 * AddBlack(4) moves 0.5 per step back up to 1.
 */
using UnityEngine;
using Xunit;

public class OverlayTests : StoryScene
{
	[Fact]
	public void OverlayFadesAtItsSpeedAndCoversTheScreenWhileSeen()
	{
		overlaus over = Get<overlaus>(Make("fade", null, true, typeof(overlaus)));
		PlayerLoop.Frame(dt);
		Assert.Equal(10, GUI.boxes.Count);
		Assert.Equal(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), GUI.boxes[0].position);
		Assert.Equal(1, GUI.boxes[0].color.a);
		Assert.Equal(new Color(0, 0, 0, 1), ((Texture2D)GUI.boxes[0].image).GetPixel(0, 0));

		over.StartCoroutine(over.RemoveBlack(2));
		Assert.Equal(0.75f, over.aleph);
		PlayerLoop.Frame(dt);
		Assert.Equal(0.5f, over.aleph);
		Assert.Equal(0.5f, GUI.boxes[0].color.a);
		Run(0.5f);
		Assert.Equal(0, over.aleph);
		Assert.Empty(GUI.boxes);

		over.StartCoroutine(over.AddBlack(4));
		Assert.Equal(0.5f, over.aleph);
		Run(0.25f);
		Assert.Equal(1, over.aleph);
		Assert.Equal(10, GUI.boxes.Count);
	}
}
