/*
 * Serializable image-layer settings: object, material and texture, proportion and UV animation
 * components, depth, scale, size, flips and animation options.
 */
using System;
using UnityEngine;

[Serializable]
public class imgProps {
	public GameObject aObject;
	public Material aMaterial;
	public Texture2D aTexture;
	public DM_planeProportion proportion;
	public DM_simpleUVanim animUV;
	public float aDepth;
	public float aScale = 1;
	public float aSize_x = 1;
	public float aSize_y = 1;
	public int anim_option_index;
	public int anim_back_index;
	public int uvAnimPresetIndex;
	public float uvAnimSpeed = 0.33f;
	public float uvOffset;
	public bool flipX;
	public bool flipY;
	public bool actif=true;
	public bool hasAnimation;
	public bool useAnimation;
	
	/// <summary>
	/// Only stores the reference; nothing here applies it to aObject.
	/// </summary>
	public virtual void SetMaterial(Material mat) {
		aMaterial = mat;		
	}
	
}
