/*
 * Drives one AudioSource that switches between the per-world level music and clips for waiting,
 * the igloo and death. StartSection needs SetSection to be called first, because it starts the
 * track at the chosen section. FadeIn and FadeOut share a single volume tween, tracked by
 * _fadeAnim.
 */
using System;
using UnityEngine;
public class MusicManager : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] music;
    public AudioClip igloo;
    public AudioClip waiting;
    public AudioClip died;
    protected int _section;
    protected float _startFade;
    protected float _endFade;
    /// <summary>
    /// Id of the running fade tween, or -1 when none is running; FinishAnim sets it back to -1.
    /// </summary>
    protected int _fadeAnim = -1;
    public void Wait()
    {
        this.source.pitch = 1f;
        this.source.clip = this.waiting;
        this.source.loop = true;
        this.source.Play();
    }
    public void SetSection(int ind)
    {
        this._section = ind;
    }
    public void StartSection(float time)
    {
        if (GameState.currentWorld == null)
        {
            return;
        }
        int index = GameState.currentWorld.index;
        // Returns without restarting when the world's track is already playing, so a repeat call
        // mid-track does not jump back to a section start.
        if (this.source.clip == this.music[index] && this.source.isPlaying)
        {

            return;
        }
        this.source.pitch = Player.moveSpeedScale;
        this.source.clip = this.music[index];
        this.source.loop = false;
        // Each section is 16 seconds of the track, so section 3 starts at 48 s.
        this.source.time = (this._section * 16);
        this.source.Play();
    }
    public void FinishSection(float time, bool lastSection)
    {
    }
    public void EnterIgloo()
    {
        this.source.pitch = 1f;
        this.source.clip = this.igloo;
        this.source.loop = true;
        this.source.Play();
    }
    public void PlayerDied()
    {
        this.source.pitch = 1f;
        this.source.clip = this.died;
        this.source.loop = false;
        this.source.Play();
    }
    public void Play()
    {
        this.source.Play();
    }
    public void Pause()
    {
        this.source.Pause();
    }
    public void FadeIn()
    {
        // Stopping the old tween and starting from the current volume lets a fade that interrupts
        // another carry on from where it was; for example, a FadeIn at volume 0.4 rises from 0.4
        // to 1 over 0.5 s.
        if (this._fadeAnim != -1)
        {
            GoKitLite.instance.stopTween(this._fadeAnim, false);
        }
        this._startFade = this.source.volume;
        this._endFade = 1f;
        this._fadeAnim = GoKitLite.instance.customAction(base.transform, 0.5f, new Action<Transform, float>(this.DoFade), 0f, new Func<float, float, float>(GoKitLiteEasing.Quadratic.EaseOut), false).setCompletionHandler(new Action<Transform>(this.FinishAnim)).getId();
    }
    public void FadeOut()
    {
        if (this._fadeAnim != -1)
        {
            GoKitLite.instance.stopTween(this._fadeAnim, false);
        }
        this._startFade = this.source.volume;
        this._endFade = 0f;
        this._fadeAnim = GoKitLite.instance.customAction(base.transform, 0.5f, new Action<Transform, float>(this.DoFade), 0f, new Func<float, float, float>(GoKitLiteEasing.Quadratic.EaseIn), false).setCompletionHandler(new Action<Transform>(this.FinishAnim)).getId();
    }
    protected void DoFade(Transform tran, float t)
    {
        this.source.volume = Mathf.Lerp(this._startFade, this._endFade, t);
    }
    protected void FinishAnim(Transform t)
    {
        this._fadeAnim = -1;
    }
}
