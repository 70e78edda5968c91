/*
 * Pooled treasure chest that either drops from the HUD chest bank into the level or is shot out
 * from a bonus, and is then selected, opened and finished. The drop and select motions are
 * integrated by hand in coroutines while the rigidbody is kinematic and collisions are off;
 * physics is handed back only after the drop lands. _data is stored by DropInLevel or
 * ShootFromBonus and must be set before Open or FinishOpen read its treasure and id. OnRecycled
 * closes the lid and re-arms the one-time landing sound.
 */
using UnityEngine;
using System;
using System.Collections;

public class EndOfLevelChest : RecycleableObject
{
    public Transform box;
    public Transform lid;

    protected BankedChestData _data;
    protected bool _soundPlayed;

    void OnCollisionEnter(Collision c)
    {
        if (_soundPlayed)
            return;

        _soundPlayed = true;
        SFXManager.PlaySound("chest_drop", false, 0f, 0.2f, false);
    }

    public override void OnRecycled()
    {
        base.OnRecycled();

        lid.localRotation = Quaternion.identity;
        _soundPlayed = false;
    }

    public void DropInLevel(UIChestBank b, BankedChestData d, Vector3 target, Action callback)
    {
        collider.enabled = false;
        rigidbody.detectCollisions = false;
        rigidbody.isKinematic = true;

        _data = d;

        Camera maincam = Camera.main;

        // The bank icon's viewport position on the HUD camera is reused on the main camera, with
        // depth taken from the drop area's centre. The chest therefore starts at the world point
        // where the icon appears on screen.
        Vector3 pos = b.hudCamera.WorldToViewportPoint(b.bankTarget.position);
        pos.z = maincam.transform.InverseTransformPoint(b.dropArea.center).z;

        Vector3 screenPoint = maincam.ViewportToWorldPoint(pos);
        _transform.position = screenPoint;
        _transform.rotation = b.bankTarget.rotation;
        _transform.localScale = b.bankTarget.localScale;

        StartCoroutine(DoLevelDrop(b, target, callback));
    }

    protected IEnumerator DoLevelDrop(UIChestBank b, Vector3 target, Action callback)
    {
        Vector3 targetScale = Vector3.one;

        // Ballistic path to target with gravity scaled by 1.5. If the target is lower, the chest
        // starts with no vertical speed and falls for sqrt(height / (g / 2)); with gravity -9.81,
        // g is -14.715, and a height of -8 gives about 1.04 s. Otherwise it rises to 3 units above
        // the target and falls those 3 units.
        float height = target.y - _transform.position.y;
        float g = Physics.gravity.y * 1.5f;

        float flightTime = 0;
        Vector3 velocity;

        if (height < 0f)
        {
            flightTime = Mathf.Sqrt(height / (g * 0.5f));

            velocity.x = (target.x - _transform.position.x) / flightTime;
            velocity.y = 0f;
            velocity.z = (target.z - _transform.position.z) / flightTime;
        }
        else
        {
            height += 3f;
        
            float timeToHeight = Mathf.Sqrt(height / (-g * 0.5f));
            flightTime = timeToHeight + Mathf.Sqrt(3f / (-g * 0.5f));

            velocity.x = (target.x - _transform.position.x) / flightTime;
            // Launch speed -g * timeToHeight brings the vertical speed to zero exactly at the
            // peak.
            velocity.y = -g * timeToHeight;
            velocity.z = (target.z - _transform.position.z) / flightTime;
        }

        // Horizontal speed stays constant while vertical speed gains g each frame. Scale and
        // rotation blend from the bank icon's values to one and identity by the elapsed fraction
        // t.
        float tTime = flightTime + Time.time;
        while (Time.time < tTime)
        {
            yield return 0;     // doing physics here because chest is kinematic

            _transform.position += velocity * Time.deltaTime;

            float t = 1f - (tTime - Time.time) / flightTime;
            _transform.localScale = Vector3.Lerp(b.bankTarget.localScale, targetScale, t);
            _transform.rotation = Quaternion.Lerp(b.bankTarget.rotation, Quaternion.identity, t);

            velocity.y += g * Time.deltaTime;
        }

        // Snapping to the target removes integration drift. The last computed velocity is then
        // given to the now dynamic rigidbody so the landing continues under physics, and the
        // callback runs 1.5 s later.
        _transform.position = target;
        collider.enabled = true;
        rigidbody.detectCollisions = true;
        rigidbody.isKinematic = false;
        rigidbody.velocity = velocity;

        yield return new WaitForSeconds(1.5f);

        if (callback != null) callback();
    }

    public void ShootFromBonus(BankedChestData d, Action<EndOfLevelChest> callback)
    {
        _data = d;

        collider.enabled = true;
        rigidbody.detectCollisions = true;
        rigidbody.isKinematic = false;

        // Launched along its negative right axis at 10 units per second while scaling up from half
        // size; the callback receives this chest after 1.5 s.
        rigidbody.velocity = _transform.right * -10f;
        _transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        GoKitLite.instance.scaleTo(_transform, 0.2f, Vector3.one, 0.1f, GoKitLiteEasing.Quadratic.EaseOut);
        StartCoroutine(DoShootFromBonus(callback));
    }

    protected IEnumerator DoShootFromBonus(Action<EndOfLevelChest> callback)
    {
        yield return new WaitForSeconds(1.5f);

        if (callback != null) callback(this);
    }

    public void Select(float floor, Action callback = null)
    {
        StartCoroutine(DoSelect(floor, callback));
    }

    protected IEnumerator DoSelect(float floor, Action callback)
    {
        collider.enabled = false;
        rigidbody.detectCollisions = false;
        rigidbody.isKinematic = true;

        floor += 0.5f;
        float dif = _transform.position.y - floor;
        float g = Physics.gravity.y * 2.5f;

        // rotation back to identity
        float y = _transform.eulerAngles.z;
        // Picks the shorter turn back to zero z angle: 30 degrees gives -30, and 330 gives +30.
        // The spin starts at rotVelocity and decelerates at 1080 degrees per second squared,
        // stopping at zero after sqrt(|rot| / 540), about 0.24 s for 30 degrees.
        float rot = y < 180f ? -y : 360f - y;
        float decel = -1080f * Mathf.Sign(rot);
        float rotTime = Mathf.Sqrt(rot / (-decel * 0.5f));
        float rotVelocity = -decel * rotTime;

        // position moving down
        float velocity = (dif + 0.5f * g * rotTime * rotTime) / rotTime;
        velocity = -velocity;

        float tTime = rotTime + Time.time;
        while (Time.time < tTime)
        {
            yield return 0;     // doing physics here because chest is kinematic

            _transform.position += new Vector3(0f, velocity * Time.deltaTime, 0f);
            _transform.Rotate(Vector3.forward, rotVelocity * Time.deltaTime, Space.World);

            velocity += g * Time.deltaTime;
            rotVelocity += decel * Time.deltaTime;
        }

        // Snaps away drift so the chest ends exactly upright and on the floor.
        _transform.rotation = Quaternion.identity;
        _transform.position = new Vector3(_transform.position.x, floor, _transform.position.z);

        if (callback != null) callback();
    }

    public void Open(Action<Treasure, int> callback)
    {
        SFXManager.PlaySound("chest_open", false, 0f, 0f, true);

        // The treasure is shown only after the lid's bounce tween completes.
        AnimateOpen(() =>
        {
            ShowTreasure(callback);
        });
    }

    public void FinishOpen()
    {
        // Marks this chest's id as opened on the current tower, then shrinks the chest to zero
        // over a quarter second and frees it.
        GameState.currentTower.OpenTreasureChest(_data.id);

        GoKitLite.instance.scaleTo(_transform, 0.25f, new Vector3(0f, 0f, 0f),
            0f, GoKitLiteEasing.Quadratic.EaseOut).setCompletionHandler((t) =>
        {
            Free();
        });
    }

    protected void ShowTreasure(Action<Treasure, int> callback)
    {
        TreasureChest.LoadTreasures();

        // A copy of the stored treasure prefab is spawned at the chest, upright and at zero scale,
        // and runs its show with the stored treasure data and the caller's callback.
        Treasure t = Instantiate(_data.treasure) as Treasure;
        Transform tT = t.transform;
        tT.position = _transform.position;
        tT.rotation = Quaternion.identity;
        tT.localScale = Vector3.zero;

        t.Show(_data.treasureData, callback);
    }

    protected void AnimateOpen(Action callback)
    {
        // Swings the lid to -100 degrees about local x over half a second with a bouncing ease.
        GoKitLite.instance.localRotationTo(lid, 0.5f, new Vector3(-100f, 0f, 0f),
            0f, GoKitLiteEasing.Bounce.EaseOut).setCompletionHandler((a) =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }
}
