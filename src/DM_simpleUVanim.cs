/*
 * Scrolls or zooms the texture of this object's material every frame. Start fetches the material
 * and, when anim_options_index is 1, SetLayerAnimation points the animateUV delegate at one of
 * five animators chosen by uvAnimIndex. Update calls that delegate while doAnimate is set. In the
 * editor the shared material is changed, so every renderer using it is affected; in a player a
 * per-object material instance is used.
 */
using System;using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class DM_simpleUVanim : MonoBehaviour
{
    public bool doAnimate = true;
    private string[] anim_options = new string[] { "None", "UV" };
    public int anim_options_index = 0;
    public string[] uvAnimPresets = new string[] { "U", "V", "UV+", "UV-", "Z" };
    public int uvAnimIndex = 0;
    public float uvAnimSpeed = 0.33F;
    public float uvOffset = 0;
    public Material backObMat = null;
    public AnimationCallback animateUV;
    public float uvScale = 1;

    public DM_simpleUVanim()
    {
        // Starts as a no-op so animateUV is never null.
        this.animateUV = new AnimationCallback(this.DoNothing);
    }

    public virtual void Start()
    {
        this.SetMat();
        this.SetLayerAnimation();
    }

    public virtual void OnEnable()
    {
    }

    public virtual void SetLayerAnimation()
    {
        if ((this.anim_options_index == 1))
        {
            // Indices 0 to 4 follow uvAnimPresets (U, V, UV+, UV-, Z); any other index selects the
            // no-op.
            switch (this.uvAnimIndex)
            {
            case 0:
                this.animateUV = new AnimationCallback(this.AnimateU);
                break;
            case 1:
                this.animateUV = new AnimationCallback(this.AnimateV);
                break;
            case 2:
                this.animateUV = new AnimationCallback(this.AnimateUVa);
                break;
            case 3:
                this.animateUV = new AnimationCallback(this.AnimateUVs);
                break;
            case 4:
                this.animateUV = new AnimationCallback(this.AnimateZ);
                break;
            default:
                this.animateUV = new AnimationCallback(this.DoNothing);
                break;
            }
            this.SetMat();
        }
        else this.animateUV = new AnimationCallback(this.DoNothing);
    }

    public virtual void Update()
    {
        if ((this.anim_options_index == 1 && this.doAnimate)) this.animateUV();
    }

    public virtual void DoNothing()
    {
    }

    public virtual void AnimateU()
    {
        // Adds to the current offset each frame, so the scroll rate is uvAnimSpeed units per
        // second; the other axis is forced to 0.
        this.uvOffset = this.backObMat.mainTextureOffset.x + Time.deltaTime * this.uvAnimSpeed;
        this.backObMat.mainTextureOffset = new Vector2(this.uvOffset, 0);
    }

    public virtual void AnimateV()
    {
        this.uvOffset = this.backObMat.mainTextureOffset.y + Time.deltaTime * this.uvAnimSpeed;
        this.backObMat.mainTextureOffset = new Vector2(0, this.uvOffset);
    }

    public virtual void AnimateUVa()
    {
        // Unlike U and V, this is set from total elapsed time, so any earlier offset is
        // overwritten.
        this.uvOffset = Time.time * this.uvAnimSpeed;
        this.backObMat.mainTextureOffset = new Vector2(this.uvOffset, this.uvOffset);
    }

    public virtual void AnimateUVs()
    {
        this.uvOffset = Time.time * this.uvAnimSpeed;
        this.backObMat.mainTextureOffset = new Vector2(this.uvOffset, -this.uvOffset);
    }

    public virtual void AnimateZ()
    {
        // Grows the X and Y scale together by uvAnimSpeed per second, zooming the texture out.
        this.uvScale = this.backObMat.mainTextureScale.x + Time.deltaTime * this.uvAnimSpeed;
        this.backObMat.mainTextureScale = new Vector2(this.uvScale, this.uvScale);
    }

    public virtual void SetMat()
    {
        if ((Application.isEditor))
        {
            this.backObMat = this.gameObject.renderer.sharedMaterial;
        }
        else this.backObMat = this.gameObject.renderer.material;
    }

    public virtual void ResetUVprops()
    {
        // Fetches the material again if it no longer matches the renderer's shared material.
        if ((this.backObMat != this.gameObject.renderer.sharedMaterial)) this.SetMat();
        this.ResetUVprops2();
    }

    public virtual void ResetUVprops2()
    {
        this.backObMat.mainTextureOffset = new Vector2(1, 1);
        float xScale = 1;
        float yScale = 1;
        // Keeps the sign of each axis but resets its size to 1, so a scale of (-2, 3) becomes (-1,
        // 1).
        if (!(this.backObMat.mainTextureScale.x >= 0)) xScale = -1F;
        if (!(this.backObMat.mainTextureScale.y >= 0)) yScale = -1F;
        this.backObMat.mainTextureScale = new Vector2(xScale, yScale);
    }
}
