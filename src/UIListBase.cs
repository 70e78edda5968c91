using UnityEngine;
using System;
 
/// <summary>
/// Non-generic base so lists of any item type can be driven through one reference.
/// </summary>
public class UIListBase : MonoBehaviour {
    
    public virtual void Initialize() {
    }
 
    public virtual void Refresh() {
    }

    public virtual void UpdateElementPositions() {
    }
    
    public virtual void Show(Action callback) {
    }
 
    public virtual void Hide(Action callback) {
    }
 
    public virtual void SnapShow() {
    }
 
    public virtual void SnapHide() {
    }
}
