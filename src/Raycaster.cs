/*
 * Turns mouse clicks and touches into a "Raycasted" message sent up the hierarchy of the object
 * under the pointer. Update calls whatever UseMethod holds: the constructor sets it to
 * CheckHitMouse, and Start replaces it according to mode. Mouse clicks go through CheckHitMouse.
 * When the first hit's owner has a DM_object with alphaDependant set, it tests each hit's texture
 * alpha so that see-through pixels don't get the message.
 */
using System;
using UnityEngine;

[Serializable]
public class Raycaster : MonoBehaviour
{
	private string[] modes;

	/// <summary>
	/// 0 selects mouse, 1 touch and 2 both. Any other value keeps CheckHitMouse, which then
	/// raycasts every frame without waiting for a click.
	/// </summary>
	public int mode;

	public AnimationCallback UseMethod;

	public Raycaster()
	{
		this.modes = new string[] { "mouse", "touch", "both" };
		this.UseMethod = new AnimationCallback(this.CheckHitMouse);
	}

	public virtual void Start()
	{
		this.DecideUsageMode();
	}

	public virtual void DecideUsageMode()
	{
		if (this.mode == 0)
		{
			this.UseMethod = new AnimationCallback(this.mRaySend);
		}
		else
		{
			if (this.mode == 1)
			{
				this.UseMethod = new AnimationCallback(this.iRaySend);
			}
			else
			{
				if (this.mode == 2)
				{
					this.UseMethod = new AnimationCallback(this.uBoth);
				}
			}
		}
	}

	public virtual void Update()
	{
		this.UseMethod();
	}

	public virtual void uBoth()
	{
		this.iRaySend();
		this.mRaySend();
	}

	/// <summary>
	/// Uses this object's own camera, whereas CheckHitMouse uses Camera.main. Only the nearest hit
	/// of each touch that began this frame is reported.
	/// </summary>
	public virtual void iRaySend()
	{
		Ray ray;
		RaycastHit r = default(RaycastHit);
		int i = 0;
		for (; i < Input.touchCount; i += 1)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began)
			{
				ray = this.camera.ScreenPointToRay(Input.GetTouch(i).position);
				if (Physics.Raycast(ray,out r))
				{
					r.transform.gameObject.SendMessageUpwards("Raycasted");
				}
			}
		}
	}

	public virtual void mRaySend()
	{
		if (Input.GetMouseButtonDown(0))
		{
			this.CheckHitMouse();
		}
	}

	public virtual void CheckHitMouse()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hit = Physics.RaycastAll(ray);
		Vector3 transVect = default(Vector3);
		bool[] cutOffOnemore = new bool[hit.Length];
		if (hit.Length > 0)
		{
			// Only the first hit's parent, or the hit itself when it has none, decides how all hits
			// are treated.
			Transform p = hit[0].transform.parent;
			if (p == null)
			{
				p = hit[0].transform;
			}
			DM_object gdp = p.GetComponent("DM_object") as DM_object;
			if (gdp)
			{
				if (!gdp.alphaDependant)
				{
					hit[0].transform.gameObject.SendMessageUpwards("Raycasted");
				}
				else
				{
					for (int i = 0; i < hit.Length; i++)
					{
						Texture2D here = hit[i].transform.gameObject.renderer.material.mainTexture as Texture2D;
						// The mesh is treated as spanning -5 to 5 on local x and y. Local (0,0)
						// gives x 5 and y 5, the texture centre. Local x 5 gives column 0, so x is
						// mirrored.
						transVect = hit[i].transform.worldToLocalMatrix.MultiplyPoint(hit[i].point);
						float x = (10 - (transVect.x + 5));
						float y = (transVect.y + 5);
						float alpha = here.GetPixel(((int)((x / 10) * here.width)),((int)((y / 10) * here.height))).a;
						// Alpha of exactly 0.5 still counts as opaque. A lower value skips only
						// this hit, and later hits are still tested.
						if (!(alpha >= 0.5F))
						{
							cutOffOnemore[i] = true;
						}
						if (!cutOffOnemore[i])
						{
							hit[i].transform.gameObject.SendMessageUpwards("Raycasted");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Replays touches as mouse callbacks on the nearest hit object only. Began sends OnMouseDown,
	/// Ended sends OnMouseUp and Stationary sends OnMouseDrag, each in its own pass over all
	/// touches.
	/// </summary>
	public virtual void iTouch()
	{
		Ray ray;
		RaycastHit r = default(RaycastHit);
		int i = 0;
		for (; i < Input.touchCount; i += 1)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began)
			{
				ray = this.camera.ScreenPointToRay(Input.GetTouch(i).position);
				if (Physics.Raycast(ray,out r))
				{
					r.transform.gameObject.SendMessage("OnMouseDown");
				}
			}
		}
		RaycastHit r_1 = default(RaycastHit);
		int i_1 = 0;
		for (; i_1 < Input.touchCount; i_1 += 1)
		{
			if (Input.GetTouch(i_1).phase == TouchPhase.Ended)
			{
				ray = this.camera.ScreenPointToRay(Input.GetTouch(i_1).position);
				if (Physics.Raycast(ray,out r_1))
				{
					r_1.transform.gameObject.SendMessage("OnMouseUp");
				}
			}
		}
		RaycastHit r_2 = default(RaycastHit);
		int i_2 = 0;
		for (; i_2 < Input.touchCount; i_2 += 1)
		{
			if (Input.GetTouch(i_2).phase == TouchPhase.Stationary)
			{
				ray = this.camera.ScreenPointToRay(Input.GetTouch(i_2).position);
				if (Physics.Raycast(ray,out r_2))
				{
					r_2.transform.gameObject.SendMessage("OnMouseDrag");
				}
			}
		}
	}
}
