/*
 * One clothing entry in a collection list. It reads its item from the parent collection by index
 * and shows the available count, an enabled or disabled background, a highlight when it is the
 * list's selected item, and the item image. Pressing scales it up and releasing or clicking scales
 * it back, and a click selects or deselects the outfit through the collection. CenterToPosition
 * places it by its content bounds, and CheckVisible tests whether its vertical extent overlaps
 * given bounds.
 */
using UnityEngine;

public class UIListClothing : AnimateShownHidden {
    public Bounds contentBounds;
    public tk2dTextMesh itemCount;
    public GameObject highlight;
    public GameObject enabledBackground;
    public GameObject disabledBackground;
    public Transform scaleTransform;
    public UIClothingImage image;
    protected UIListClothingCollection _collection;
    protected int _index;
    protected MeshRenderer _pictureRenderer;
    /// <summary>
    /// Id of the running scale tween; FinishScale sets -1 when none is running.
    /// </summary>
    protected int _scaleAnim;

    public bool selected {
        get {
            // Compared against the item itself, so selection follows the item rather than this
            // entry's index.
            return this._collection.list.selectedClothingItem == this._collection.items[this._index];
        }
    }
 
    public void Initialize(UIListClothingCollection parent, int listIndex) {
        this._collection = parent;
        this._index = listIndex;
        this.Refresh();
    }
 
    public void Refresh() {
        int available = this._collection.items[this._index].available;

        this.itemCount.text = available.ToString();
        this.itemCount.Commit();
        // The count label is hidden when no copies are available.
        this.itemCount.gameObject.SetActive(available > 0);
        
        // Selectable when unowned, when copies remain, or when already selected; owned 2 with 0
        // available and not selected shows the disabled background.
        bool selectable = this._collection.items[this._index].owned == 0 || available > 0 || this.selected;

        this.enabledBackground.SetActive(selectable);
        this.disabledBackground.SetActive(!selectable);
        this.highlight.SetActive(this.selected);

        this.image.SetClothing(this._collection.items[this._index]);
    }

    public void OnPress(bool pressed) {
        // No copies left blocks input unless this is the selected item, which can still be clicked
        // to deselect.
        if (this._collection.items[this._index].available <= 0 && !this.selected) {
            return;
        }

        // Stops the earlier scale tween so two tweens never fight over the same transform.
        if (this._scaleAnim != -1) {
            GoKitLite.instance.stopTween(this._scaleAnim, false);
        }
        // Pressing grows to 1.15 and releasing returns to 1; FinishScale clears the id when it
        // ends.
        this._scaleAnim = GoKitLite.instance.scaleTo(this.scaleTransform, 0.025f, (!pressed)?Vector3.one:new Vector3(1.15f, 1.15f, 1.15f), 0f, GoKitLiteEasing.Quadratic.EaseOut, false, false).setCompletionHandler(this.FinishScale).getId();
    }

    public void OnClick() {
        if (this._collection.items[this._index].available <= 0 && !this.selected) {
            return;
        }

        if (this.selected) {
            this._collection.DeselectOutfit();
        }
        else {
            this._collection.SelectOutfit(this._index);
        }

        if (this._scaleAnim != -1) {
            GoKitLite.instance.stopTween(this._scaleAnim, false);
        }
        this._scaleAnim = GoKitLite.instance.scaleTo(this.scaleTransform, 0.025f, Vector3.one, 0f, GoKitLiteEasing.Quadratic.EaseOut, false, false).setCompletionHandler(this.FinishScale).getId();
    }

    public virtual void CenterToPosition(Vector3 localPos) {
        // Subtracting the bounds centre puts the content centre, not the pivot, at localPos; the
        // result is kept for visibility checks.
        this._transform.localPosition = localPos - this.contentBounds.center;
        this._defaultPosition = this._transform.localPosition;
    }

    public virtual bool CheckVisible(Bounds b, Transform listTransform) {
        Vector3 position = this._transform.parent.TransformPoint(this._defaultPosition);
        // Uses the resting position, so tween offsets don't change the result.
        Vector3 a = listTransform.localPosition + listTransform.InverseTransformPoint(position);
        float elementTop = a.y + this.contentBounds.max.y;
        float elementBottom = a.y + this.contentBounds.min.y;

        float b2 = b.max.y;
        float a2 = b.min.y;
        // Bounds from y 0 to 10: an element spanning -2 to 12 covers the range, one at 5 to 15 has
        // its bottom inside, and one at 12 to 20 fails every case. The limits are strict, so an
        // edge exactly on a bound does not count.
        if (elementTop >= b2 && elementBottom <= a2) {
            return true;
        }
        else if (elementTop < b2 && elementTop > a2) {
            return true;
        }
        else {
            return elementBottom < b2 && elementBottom > a2;
        }
    }

    protected void FinishScale(Transform t) {
        this._scaleAnim = -1;
    }
}
