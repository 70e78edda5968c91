/*
 * A tab button whose penguin animation reflects selection: it runs while its tab is selected and
 * idles otherwise. Init chooses the animation by comparing its index with the manager's selected
 * index, and Select, Deselect and SetSelected replay the matching one. TowerChanged commits the
 * lives and cost text meshes.
 */
using UnityEngine;

public class UILifeButton : UITab {
    public const string RUN_ANIM = "Run_0";
    public const string IDLE_ANIM = "Idle_Normal";
    public Animation penguin;
    public tk2dTextMesh lives;
    public tk2dTextMesh cost;
 
    public override void Init(UITabManager m, int ind) {
        base.Init(m, ind);
        if (_index == this._manager.selectedIndex) {
            // These literals are the same names as RUN_ANIM and IDLE_ANIM, and StopAll stops any
            // other clip first.
            this.penguin.Play("Run_0", PlayMode.StopAll);
        }
        else {
            this.penguin.Play("Idle_Normal", PlayMode.StopAll);
        }
    }
 
    public override void Select() {
        base.Select();
        this.penguin.Play("Run_0", PlayMode.StopAll);
    }
 
    public override void Deselect() {
        base.Deselect();
        this.penguin.Play("Idle_Normal", PlayMode.StopAll);
    }
 
    public void TowerChanged() {
        // tk2d text meshes only rebuild on Commit, so text changed elsewhere appears only after
        // this.
        this.lives.Commit();
        this.cost.Commit();
    }
    
    public override void SetSelected(bool selected, bool stopAnims = true) {
        base.SetSelected(selected, stopAnims);

        if (selected) {
            this.penguin.Play("Run_0", PlayMode.StopAll);
        }
        else {
            this.penguin.Play("Idle_Normal", PlayMode.StopAll);
        }
    }
}
