/*
 * Draws a full-screen black overlay through OnGUI, with aleph as its opacity, and fades it in or
 * out with the AddBlack and RemoveBlack coroutines, which must be run through StartCoroutine. It
 * starts fully black and shown.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class overlaus : MonoBehaviour
{
	public float aleph;

	private bool seen;

	private float pos;

	private Texture2D bText;

	public overlaus()
	{
		this.aleph = 1;
		this.seen = true;
	}

	public virtual void Start()
	{
		this.CreateBlack();
		this.aleph = 1;
		this.seen = true;
	}

	public virtual void CreateBlack()
	{
		this.bText = new Texture2D(1, 1);
		Color pixelColour = new Color(0, 0, 0, 1);
		this.bText.SetPixel(0, 0, pixelColour);
		this.bText.SetPixel(1, 1, pixelColour);
		this.bText.Apply();
	}

	public virtual void OnGUI()
	{
		// A lower depth draws above other OnGUI scripts, so the overlay covers them.
		GUI.depth = (-20);
		Color c = GUI.color;
		GUI.color = new Color(c.r, c.g, c.b, this.aleph);
		if (this.seen)
		{
			// The box overhangs each screen edge by 10 pixels. After RemoveBlack, pos pushes it
			// down by one screen height.
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
			GUI.Box(new Rect((-10), (-10 + this.pos), (Screen.width + 20), (Screen.height + 20)), this.bText);
		}
	}

	/// <summary>
	/// s is the fade rate per second, so s 2 takes about half a second. s must be positive or the
	/// loop never ends. The last step can pass 1, so aleph is set to exactly 1 afterwards.
	/// </summary>
	public virtual IEnumerator AddBlack(float s)
	{
		this.pos = 0;
		this.seen = true;
		float j = 0;
		while (j < 1)
		{
			j += (s * Time.deltaTime);
			this.aleph = j;
			yield return null;
		}
		this.aleph = 1;
	}

	public virtual IEnumerator RemoveBlack(float s)
	{
		float j = 1;
		while (j > 0)
		{
			j -= (s * Time.deltaTime);
			this.aleph = j;
			yield return null;
		}
		this.aleph = 0;
		this.seen = false;
		this.pos = Screen.height;
	}
}
