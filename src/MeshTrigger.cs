/*
 * Adds lever and wheel visuals to a Trigger. A single-use trigger shows a wheel that spins once,
 * and any other trigger shows a switch that flips out and back; a pair of background objects shows
 * the on or off state. Awake records the rest rotations that DeserializeData restores, so Awake
 * has to run first.
 */
using System;
using UnityEngine;
public class MeshTrigger : Trigger
{
    public GameObject switchObject;
    public GameObject wheelObject;
    public GameObject onBackground;
    public GameObject offBackground;
    protected Quaternion _defaultSwitchRotation;
    protected Quaternion _defaultWheelRotation;
    protected override void Awake()
    {
        base.Awake();
        this._defaultSwitchRotation = this.switchObject.transform.localRotation;
        this._defaultWheelRotation = this.wheelObject.transform.localRotation;
    }
    public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
    {
        base.DeserializeData(reader, version, levelMatrix);
        this.onBackground.SetActive(false);
        this.offBackground.SetActive(true);
        // Exactly one of the two controls is visible, chosen by singleUse.
        this.switchObject.SetActive(!this.singleUse);
        this.wheelObject.SetActive(this.singleUse);
        this.switchObject.transform.localRotation = this._defaultSwitchRotation;
        this.wheelObject.transform.localRotation = this._defaultWheelRotation;
    }
    protected override void Reset()
    {
        base.Reset();
        // Only reusable triggers go back to the off background; a single-use trigger keeps showing
        // on after Reset.
        if (!this.singleUse)
        {
            this.onBackground.SetActive(false);
            this.offBackground.SetActive(true);
        }
    }
    protected override void OnTriggerEnter(Collider other)
    {
        // Returning before the base call stops a second contact from replaying the animation and
        // sound.
        if (this._triggered)
        {
            return;
        }
        base.OnTriggerEnter(other);
        if (this.singleUse)
        {
            this.onBackground.SetActive(true);
            this.offBackground.SetActive(false);
            GoKitLite.instance.rotationTo(this.wheelObject.transform, 0.5f, new Vector3(-720.0f, 0.0f, 0.0f), 0.0f, new Func<float, float, float>(GoKitLiteEasing.Quadratic.EaseOut), true, false);
            SFXManager.PlaySound("switch_wheel", false, 0.0f, 0.0f, true);
        }
        else
        {
            // The lever turns 90 degrees in 0.15 s, then its completion handler flips the
            // backgrounds and turns it -90 degrees back, so the state changes at the midpoint of
            // the 0.3 s motion.
            GoKitLite.instance.rotationTo(this.switchObject.transform, 0.15f, new Vector3(90.0f, 0.0f, 0.0f), 0.0f, new Func<float, float, float>(GoKitLiteEasing.Quadratic.EaseOut), true, false).setCompletionHandler(delegate(Transform t)
            {
                this.onBackground.SetActive(true);
                this.offBackground.SetActive(false);
                GoKitLite.instance.rotationTo(this.switchObject.transform, 0.15f, new Vector3(-90.0f, 0.0f, 0.0f), 0.0f, new Func<float, float, float>(GoKitLiteEasing.Quadratic.EaseIn), true, false);
            });
            SFXManager.PlaySound("switch_lever", false, 0.0f, 0.0f, true);
        }
    }
}
