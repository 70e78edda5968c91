/*
 * Shows the selected world's name on the map screen and slides two bars with the scroll's zoom.
 * Start records the shown local positions and derives hidden ones by fixed offsets. Every frame,
 * LateUpdate places the bars from zoomPercent; unless the name is hidden, it also scales the label
 * and swaps the name when the scroll's selected world changes. Show, Hide, the snap methods and
 * SwitchName move the name panel with GoKitLite tweens whose id is kept in _anim, so each new
 * tween stops the previous one.
 */
using UnityEngine;

public class UIWorldName : MonoBehaviour 
{
    public UIMapScroll scroll;
    public tk2dTextMesh worldName;
    public Transform nameParent;
    public Transform topBar;
    public Transform bottomBar;
    protected Vector3 _hiddenPosition;
    protected Vector3 _shownPosition;
    protected Vector3 _worldNameShownPosition;
    protected Vector3 _worldNameHiddenPosition;
    protected Vector3 _topBarShownPosition;
    protected Vector3 _topBarHiddenPosition;
    protected Vector3 _bottomBarShownPosition;
    protected Vector3 _bottomBarHiddenPosition;
    protected Transform _transform;
    protected int _selectedWorld;
    protected int _anim;
    protected bool _hidden;

	void Start() 
    {
        _transform = transform;

        _shownPosition = _transform.localPosition;
        _hiddenPosition = _shownPosition - new Vector3(50f, 0f, 0f);

        _worldNameShownPosition = nameParent.localPosition;
        _worldNameHiddenPosition = _worldNameShownPosition + new Vector3(0f, 30f, 0f);
        _selectedWorld = scroll.selectedWorld;
        // The name is looked up by world index in ProgressKeeper.worldRegistry and lowercased.
        worldName.text = ProgressKeeper.worldRegistry[_selectedWorld].name.ToLower();
        worldName.Commit();

        _topBarShownPosition = topBar.localPosition;
        _topBarHiddenPosition = _topBarShownPosition + new Vector3(0f, 15f, 0f);

        _bottomBarShownPosition = bottomBar.localPosition;
        _bottomBarHiddenPosition = _bottomBarShownPosition + new Vector3(0f, -15f, 0f);

        _anim = -1;
    }

    void LateUpdate()
    {
        float percent = scroll.zoomPercent;

        // Vector3.Lerp clamps, so a percent outside 0..1 holds the bars at their shown or hidden
        // positions; 0.5 puts the top bar 7.5 above its shown spot.
        topBar.localPosition = Vector3.Lerp(_topBarHiddenPosition, _topBarShownPosition, percent);
        bottomBar.localPosition = Vector3.Lerp(_bottomBarHiddenPosition, _bottomBarShownPosition, percent);

        // While hidden, scale and name stay frozen; a world picked in the meantime is caught on
        // the first frame after Show, since _selectedWorld still holds the old index.
        if (_hidden)
        {
            return;
        }

        // Zoom 0 gives a scale of 0.65 and zoom 1 gives full size.
        _transform.localScale = Vector3.Lerp(new Vector3(0.65f, 0.65f, 0.65f), Vector3.one, percent);

        int current = scroll.selectedWorld;
        if (current != _selectedWorld)
        {
            _selectedWorld = current;
            SwitchName();
        }
    }

    public void Show()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _hidden = false;
        _anim = GoKitLite.instance.localPositionTo(nameParent, 0.15f, _worldNameShownPosition, 0f, GoKitLiteEasing.Back.EaseOut, false).setCompletionHandler((tran) =>
        {
            _anim = -1;
        }).getId();
    }

    public void Hide()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _hidden = true;
        _anim = GoKitLite.instance.localPositionTo(nameParent, 0.15f, _worldNameHiddenPosition, 0f, GoKitLiteEasing.Quadratic.EaseIn, false).setCompletionHandler((tran) =>
        {
            _anim = -1;
        }).getId();
    }

    public void SnapShow()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _hidden = false;
        nameParent.localPosition = _worldNameShownPosition;
    }

    public void SnapHide()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _hidden = true;
        nameParent.localPosition = _worldNameHiddenPosition;
    }

    protected void SwitchName()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        // Slides the name out, swaps the text in the completion handler, then slides it back; once
        // the second tween starts, _anim holds its id. The text is read from _selectedWorld when
        // the first tween ends, so a selection changed mid-slide shows the latest name.
        _anim = GoKitLite.instance.localPositionTo(nameParent, 0.15f, _worldNameHiddenPosition, 0f, GoKitLiteEasing.Quadratic.EaseIn, false).setCompletionHandler((tran) =>
        {
            worldName.text = ProgressKeeper.worldRegistry[_selectedWorld].name.ToLower();
            worldName.Commit();
            _anim = GoKitLite.instance.localPositionTo(nameParent, 0.15f, _worldNameShownPosition, 0f, GoKitLiteEasing.Back.EaseOut, false).setCompletionHandler((tran2) =>
            {
                _anim = -1;
            }).getId();
        }).getId();
    }
}
