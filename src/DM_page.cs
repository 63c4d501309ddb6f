/*
 * Controls one page of a story in Unity: a background plane with an optional scrolling or zooming
 * texture, foreground image layers, and interactive child objects. The page must be a child of a
 * story object that carries a DM_pageManager; material paths, the interactive ID counter and
 * page-change messages all go through that parent. Background animation is picked once by
 * SetLayerAnimation into the animateUV delegate, which Update then calls each frame.
 * foregroundObject and fore are parallel lists indexed by the same layer id, as are iObject and
 * iObject_p.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public delegate void AnimationCallback ();

/// <summary>
/// Its name must contain an underscore followed by the page number, because GetPageInt parses it
/// when building material paths.
/// </summary>
[System.Serializable]
public class DM_page : MonoBehaviour
{
	public bool debug = false;
	public int index = 0;
	public bool isFirst = false;
	public bool isLast = false;
	public bool useBackground = true;
	
	public GameObject backOb;
	public DM_planeProportion backPlane;
	public float backDepth = 1.0f;
	public float backSize = 100.0f;
	public bool flipX = false;
	public bool flipY = false;
	
	public Texture2D backImg;
	public Texture2D assignedBack;
	
	public bool allForeVis = true;
	public int foregrounds = 0;
	public int foreCache = 0;
	public int foregroundObjects = 0;
	
	/// <summary>
	/// Kept index-aligned with fore; RemoveForeground deletes the same id from both.
	/// </summary>
	public List<GameObject> foregroundObject;
	public List<GameObject> iObject;
	public List<DM_object> iObject_p;
	
	public Texture2D[] foreImg;
	

	public string[] matPresets = new string[] {
		"Unlit/Transparent",
		"Unlit/Texture",
		"Custom/NEW"
	};
	public int matPindex = 0;
	public float[] frontSize;
	public Vector3 plnSize = new Vector3(2.8f,0.0f,2.0f);
	
	string[] anim_options = new string[] {"None","UV"};
	public int anim_options_index = 0;
	/// <summary>
	/// Only the value 1 turns background UV animation on; any other value leaves the delegate at
	/// DoNothing.
	/// </summary>
	public int anim_back_index = 0;
	public string[] uvAnimPresets = new string[] {"U","V","UV+","UV-","Z"};
	/// <summary>
	/// Indexes the same order as uvAnimPresets, which is also the order of cases in
	/// SetLayerAnimation.
	/// </summary>
	public int uvAnimIndex = 0;
	public float uvAnimSpeed = 0.33f;
	public float uvOffset = 0.0f;
	public Material backObMat;
	
	public bool hideImportOpts = true;
	public bool foreOptions = false;
	public bool backOptions = false;
	public bool additiveOptions = false;
	public AnimationCallback animateUV;
	
	public bool allForeVis_changed = true;
	public List<imgProps> fore;
	public float uvScale = 1.0f;
	
	public DM_page ()
	{
		// Starts as DoNothing so Update never calls a null delegate before Start runs.
		animateUV = DoNothing;
	}
	
	public void Start ()
	{
		SetLayerAnimation ();
		allForeVis = true;
		allForeVis_changed = true;
	}
	public void OnEnable ()
	{
		GameObject _storyOb = transform.parent.gameObject;
        // Tells the parent story object that this page was enabled; it throws if the page has no
        // parent.
        _storyOb.SendMessage("OnPageChangedSend");
	}
	
	/// <summary>
	/// Runs only from Start here, so changing anim_back_index or uvAnimIndex later has no effect
	/// until this is called again.
	/// </summary>
	public void SetLayerAnimation ()
	{
		if (anim_back_index == 1){
			switch (uvAnimIndex){
			case 0:
				animateUV = AnimateU;
				break;
			case 1:
				animateUV = AnimateV;
				break;
			case 2:
				animateUV = AnimateUVa;
				break;
			case 3:
				animateUV = AnimateUVs;
				break;
			case 4:
				animateUV = AnimateZ;
				break;
			default:
				animateUV = DoNothing;
				break;
			}
            // In the editor the background's shared material is cached; elsewhere backObMat must
            // already hold the material from serialization.
            if (Application.isEditor)
				backObMat = backOb.renderer.sharedMaterial;
		} else
			animateUV = DoNothing;
	}
	public void Update ()
	{
		if (anim_back_index == 1)
			animateUV ();
	}
	
	public void DoNothing ()
	{
	}
	
	public void AnimateU ()
	{
		// Adds to the current offset each frame, so the scroll continues from wherever the
		// material was left; at speed 0.33 and 60 fps it moves about 0.0055 per frame.
		uvOffset = backObMat.mainTextureOffset.x + Time.deltaTime * uvAnimSpeed;
		backObMat.mainTextureOffset = new Vector2 (uvOffset, 0.0f);
	}
	public void AnimateV ()
	{
		uvOffset = backObMat.mainTextureOffset.y + Time.deltaTime * uvAnimSpeed;
		backObMat.mainTextureOffset = new Vector2 (0.0f, uvOffset);
	}
	public void AnimateUVa ()
	{
		// Uses absolute time rather than accumulating, so after 3 seconds at speed 0.33 the offset
		// is 0.99 on both axes whatever it was before.
		uvOffset = Time.time * uvAnimSpeed;
		backObMat.mainTextureOffset = new Vector2 (uvOffset, uvOffset);
	}
	public void AnimateUVs ()
	{
		uvOffset = Time.time * uvAnimSpeed;
		backObMat.mainTextureOffset = new Vector2 (uvOffset, -uvOffset);
	}
	public void AnimateZ ()
	{
		// Grows the tiling each frame without a limit, so the texture keeps shrinking on screen as
		// the scale rises.
		uvScale = (backObMat.mainTextureScale.x + (Time.deltaTime * uvAnimSpeed));
		backObMat.mainTextureScale = new Vector2 (uvScale, uvScale);
	}
	public void ResetUVprops ()
	{
		SetBackPlane ();
		
		backObMat.mainTextureOffset = new Vector2 (1, 1);
		float X = 1;
		float Y = 1;
		if (flipX)
			X = -1;
		if (flipY)
			Y = -1;
		// A flip is a negative scale on that axis, so flipX alone gives (-1, 1).
		backObMat.mainTextureScale = new Vector2 (X, Y);
	}	
	public void ResetDepthSize ()
	{
		Dbg ("resetting depth size to zero!","ResetDepthSize");
		SetBackPlane ();
		
		backDepth = 1.0f;
		backSize = 100.0f;
		backPlane.distance = backDepth;
		backPlane.scalePercent = backSize;
		backPlane.Updater ();
	}
	public void UpdatePlanePos ()
	{
		SetBackPlane ();
		// Pushes values and calls Updater only when they differ, so repeated calls with unchanged
		// fields do nothing.
		if (backDepth != backPlane.distance || backSize != backPlane.scalePercent) {
			backPlane.distance = backDepth;
			backPlane.scalePercent = backSize;
			backPlane.Updater();
		}
	}
	public void AssignImage ()
	{
		if (backImg != null) {
			Dbg ("assigning image and material to object","AssignImage");
			// assignedBack remembers the last texture given a material; reassigning the same one
			// only refreshes the plane proportions.
			if (assignedBack != backImg) {
				SetBackSizes (backImg);
				CreateDefMaterial ("background",backOb,backImg);
				assignedBack = backImg;
			} else {
				Dbg("texture isn't changed!","AssignImage");
				SetBackSizes (backImg);
			}
		} else
			Dbg ("please try give image first","AssignImage");
	}
	public void SetBackSizes (Texture2D backImg)
	{
		SetBackPlane ();
		float _width = backImg.width;
		float _height = backImg.height;
		// Dividing the float copies keeps the fraction: a 1024x512 image gives a ratio of 2 and a
		// size of (2, 1, 1).
		float _imgRatio = _width / _height;
		Vector3 _newSize = new Vector3 (1 * _imgRatio, 1, 1);
		backPlane.tempSize = _newSize;
	}
	public void LoadAssignImage (string pth)
	{
		backImg = Resources.Load (pth, typeof(Texture2D)) as Texture2D;
		AssignImage ();
	}
	
	
	
	public void CreateForeground ()
	{
		Dbg ("Can't create foreground, not in editor mode!","CreateForeground");
	}
	
	
	public void ClearForegrounds ()
	{
		Dbg ("clearing all foregrounds","ClearForegrounds");
		// Every layer is removed as RemoveForeground removes one, so both lists stay in step.
		for (int i = foregroundObject.Count - 1; i >= 0; i--)
			RemoveForeground (i);
	}
	public void RemoveForeground (int id)
	{		
		DestroyImmediate (foregroundObject[id]);
		foregroundObject.RemoveAt (id);
		fore.RemoveAt (id);
	}
	public void SetForegroundImage (int id)
	{
		CreateDefMaterial (foregroundObject[id].name,foregroundObject[id],fore[id].aTexture);
		SetForegroundSize (id);
		Debug.Log ("set planesize here!");
	}
	public void SetForegroundSize (int id)
	{
		float _width = fore[id].aTexture.width;
		float _height = fore[id].aTexture.height;
		float _imgRatio = _width / _height;
		// Foregrounds use a tenth of the background's base size, so an 800x400 image becomes (0.2,
		// 0.1, 0.1).
		Vector3 _newSize = new Vector3 (0.1f * _imgRatio, 0.1f, 0.1f);
		fore[id].proportion.tempSize = _newSize;
		foregroundObject[id].transform.localScale = _newSize;
	}
	public void CreateDefMaterial (string objekt, GameObject obb, Texture2D iimg)
	{
		Dbg ("creating default material for this object","CreateDefMaterial");
		string _shader = matPresets[matPindex];
		int _pgInt = GetPageInt ();
		string _stname = GetStoryName ();
		
		DM_pageManager storyData = (DM_pageManager) transform.parent.gameObject.GetComponent(typeof(DM_pageManager));
		
		string BaseFolder = "mat_" + storyData.storyName;
		// For object "background" on page "page_2" of story "tale", the path becomes
		// "mat_tale/background_pg_2_tale" under a Resources folder.
		string FileName = objekt+"_pg_"+_pgInt+"_"+_stname;

		Dbg ("that material already exists, loading it up...","CreateDefMaterial");
			Material _bmat = Resources.Load (string.Empty + BaseFolder + "/" + FileName, typeof(Material)) as Material;
			// The shared material is changed, so the new texture and offset apply to every
			// renderer using that material asset.
			obb.renderer.sharedMaterial = _bmat;
			obb.renderer.sharedMaterial.mainTexture = iimg;
			obb.renderer.sharedMaterial.mainTextureOffset = new Vector2 (1.0f, 1.0f);	
		
	}
	
	/// <summary>
	/// Lazily fills backPlane from backOb; every method that touches backPlane calls this first.
	/// </summary>
	public void SetBackPlane ()
	{
		if (backPlane == null) {
			Dbg ("setting back plane DM_planeProportion","SetBackPlane");
			backPlane = (DM_planeProportion) backOb.GetComponent(typeof(DM_planeProportion));
		}
	}

	
	public string GetPageName ()
	{
		return this.gameObject.name;
	}
	
	public int GetPageInt()
	{
		string _sob = this.gameObject.name;
		string[] _join = _sob.Split('_');
		// Takes the piece after the first underscore: "page_7" gives 7; a name with no underscore
		// or a non-numeric part throws.
		return int.Parse(_join[1]);
	}
	public string GetStoryName()
	{
		Transform _pare = transform.parent;
		return _pare.gameObject.name;
	}
	
	
	public void ShowHideForegrounds (bool c)
	{
		int i = 0;
		foreach (imgProps iss in fore) {
			// Every layer's actif flag is set to c, showing or hiding them all.
			fore[i].actif = c;
			iss.aObject.SetActiveRecursively (fore[i].actif);
			i++;
		}
	}
	
	public void FlipImageX (int i)
	{
		// Toggles between 1 and -1; any other x value is reset to 1.
		if (fore[i].aObject.renderer.sharedMaterial.mainTextureScale.x == 1)
			fore[i].aObject.renderer.sharedMaterial.mainTextureScale = new Vector2 (-1f, fore[i].aObject.renderer.sharedMaterial.mainTextureScale.y);
		else
			fore[i].aObject.renderer.sharedMaterial.mainTextureScale = new Vector2 (1f, fore[i].aObject.renderer.sharedMaterial.mainTextureScale.y);
	}
	public void FlipImageY (int i)
	{
		if (fore[i].aObject.renderer.sharedMaterial.mainTextureScale.y == 1)
			fore[i].aObject.renderer.sharedMaterial.mainTextureScale = new Vector2 (fore[i].aObject.renderer.sharedMaterial.mainTextureScale.x, -1f);
		else
			fore[i].aObject.renderer.sharedMaterial.mainTextureScale = new Vector2 (fore[i].aObject.renderer.sharedMaterial.mainTextureScale.x, 1f);
	}
	public void ResetFlips (int i)
	{
		fore[i].aObject.renderer.sharedMaterial.mainTextureScale = new Vector2 (1f, 1f);
	}
	
	public void EditForegroundAnimation (int i)
	{
		// Needs two calls: the first only caches the renderer's material, and the second adds the
		// animation component driving that material.
		if (fore[i].aMaterial == null) {
			Dbg ("you should first create material!","EditForegroundAnimation");
			fore[i].aMaterial = fore[i].aObject.renderer.sharedMaterial;
		} else {
			if (fore[i].animUV == null) {
				fore[i].hasAnimation = true;
				fore[i].animUV = (DM_simpleUVanim) fore[i].aObject.AddComponent (typeof(DM_simpleUVanim));
				fore[i].animUV.backObMat = fore[i].aMaterial;
			}
		}
	}
	public void RemoveForegroundAnimation (int i)
	{
		if (fore[i].animUV != null) {
			fore[i].hasAnimation = false;
			// DestroyImmediate makes the reference compare equal to null in Unity, so
			// EditForegroundAnimation can attach a fresh component afterwards.
			DestroyImmediate (fore[i].animUV);
		}
	}
	public void CreateInteractiveObject ()
	{
		GameObject _nn = new GameObject ();
		DM_pageManager storyData = (DM_pageManager) transform.parent.gameObject.GetComponent(typeof(DM_pageManager));
		_nn.tag = "interactive";
		DM_object jj = (DM_object) _nn.AddComponent(typeof(DM_object));
		_nn.transform.parent = this.gameObject.transform;
		// Takes the story-wide counter and then advances it, so IDs stay unique across all pages
		// of the story.
		jj.object_ID = storyData.interactiveID;
		storyData.interactiveID = storyData.interactiveID + 1;
		iObject.Add (_nn);
		iObject_p.Add ( (DM_object) _nn.GetComponent(typeof(DM_object)));
		_nn.name = "interactive_" + storyData.interactiveID;
	}
	public void RemoveInteractive (int id)
	{
		DestroyImmediate (iObject[id]);
		iObject.RemoveAt(id);
		iObject_p.RemoveAt(id);
	}
	
	public void Dbg (string s,string f)
	{
		// Output is wrapped in rich-text tags naming the calling method, and appears only when
		// debug is set.
		if (debug)
			Debug.Log ("<b><color=yellow><DM_page></color> "+"<color=orange>"+f+"</color> ()</b> > "+s);
	}
	
}
