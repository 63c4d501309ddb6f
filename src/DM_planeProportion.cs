/*
 * Keeps this object placed just in front of the main camera, every frame and also in edit mode. It
 * is placed nearClipPlane + 0.01 + distance along the camera's forward axis. With a perspective
 * camera it is also scaled to the view height at that depth, times scAdd; with an orthographic
 * camera it is only moved.
 */
using System;using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
[ExecuteInEditMode]
public class DM_planeProportion : MonoBehaviour
{
    public float distance = 1;
    public float scalePercent = 100;
    public float scAdd = 0.5F;
    public Camera cam = null;
    public bool keepProportions = true;
    public bool usingOrto = false;
    public Vector3 realPos = new Vector3();
    public Vector3 tempSize = Vector3.one;

    public virtual void Start()
    {
        this.cam = Camera.main;
        this.usingOrto = this.cam.orthographic;
    }

    public virtual void Update()
    {
        this.Updater();
    }

    public virtual void ResetProportionz()
    {
        this.tempSize = Vector3.one;
    }

    public virtual void Updater()
    {
        if ((this.usingOrto))
        {
            this.OrtoProportion();
        }
        else this.PlaneScreenProportion();
        // The camera mode is read after use, so switching projection takes effect on the following
        // frame.
        this.usingOrto = this.cam.orthographic;
    }

    public virtual void PlaneScreenProportion()
    {
        if ((this.cam == null)) this.cam = UnityEngine.Camera.main;
        float objectNearPlaneDistanceFromCamera = this.cam.nearClipPlane + 0.010F + this.distance;
        this.realPos = this.cam.transform.position + this.cam.transform.forward * objectNearPlaneDistanceFromCamera;
        float r;
        this.transform.position = this.realPos;
        // Full view height at that depth: with FOV 60, near plane 0.3 and distance 1, d = 1.31,
        // giving r ≈ 2 × 0.577 × 1.31 ≈ 1.51.
        r = Mathf.Tan(this.cam.fieldOfView * Mathf.Deg2Rad * 0.5F) * objectNearPlaneDistanceFromCamera * 2;
        if ((this.keepProportions))
        {
            // Width also takes the camera aspect so the object matches the screen shape; local Y
            // stays 1 and the height goes into Z.
            this.transform.localScale = new Vector3(this.tempSize.x * (r * this.cam.aspect) * this.scAdd, 1, this.tempSize.y * (r * this.scAdd));
        }
        else this.transform.localScale = new Vector3(this.tempSize.x * (r * this.scAdd), 1, this.tempSize.y * (r * this.scAdd));
        this.scalePercent = Mathf.Clamp(this.scalePercent, 1, 1000);
        // scAdd is updated after the scale is applied, so a scalePercent edit shows one frame
        // later; 100 gives 0.1.
        this.scAdd = this.scalePercent * 0.001F;
    }

    public virtual void OrtoProportion()
    {
        float objectNearPlaneDistanceFromCamera = this.cam.nearClipPlane + 0.010F + this.distance;
        this.transform.position = this.cam.transform.position + this.cam.transform.forward * objectNearPlaneDistanceFromCamera;
    }
}
