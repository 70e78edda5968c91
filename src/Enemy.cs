/*
 * Pooled, saveable enemy whose bones can switch between animation and ragdoll physics. Awake
 * records each rigidbody's local pose for Reset to restore, and sets _ragdoll first so the first
 * Reset runs the full restore. After loading, an enemy parented to a PathMover subscribes to its
 * action changes, which subclasses read from _action. Kill drops coins, detaches the enemy from
 * its mover and parent and disables its collider; subclasses decide how it dies and when it is
 * freed.
 */
using UnityEngine;
using System.Collections;

public class Enemy : SaveableObject
{
    public Renderer enemyRenderer;
    public int coins;

    public Animation anim;

    public Collider[] colliders;
    public Rigidbody[] rigidbodies;

    public Material invincibleMaterial;

    public DropCoin dropCoin;

    /// <summary>
    /// Local pose of each rigidbody's transform, index-matched with rigidbodies.
    /// </summary>
    protected Vector3[] _positions;
    protected Quaternion[] _rotations;

    protected PathMover _mover;
    protected PathMoverPointAction _action;

    protected Collider _collider;
    protected bool _ragdoll;

    protected Material _defaultMaterial;

    protected override void Awake()
    {
        base.Awake();

        _collider = collider;

        // initialize bone arrays
        _positions = new Vector3[rigidbodies.Length];
        _rotations = new Quaternion[rigidbodies.Length];

        _defaultMaterial = enemyRenderer.sharedMaterial;

        for (int i = 0; i < rigidbodies.Length; i++)
        {
            _positions[i] = rigidbodies[i].transform.localPosition;
            _rotations[i] = rigidbodies[i].transform.localRotation;
        }

        dropCoin.CreateRecycler(20, false);

        _ragdoll = true;
        Reset();
    }

    void OnDestroy()
    {
        dropCoin.DestroyRecycler();
    }

    public override void OnFree()
    {
        base.OnFree();

        if (_mover)
        {
            _mover.Subscribe(null);
        }

        StopAllCoroutines();
        Reset();
    }

    public virtual bool Kill(Vector3 velocity, bool player = true)
    {
        // While enemies are invincible nothing happens, and the false return lets subclasses skip
        // their death handling.
        if (GameState.enemiesInvincible)
            return false;

        if (player)
        {
            GameState.killedEnemies++;
            SFXManager.PlaySound("kill_enemy", false, 0f, 0f, true);

            // Coins fly with x between -10 and 10 and y between 5 and 20, offset by the kill
            // velocity, from one unit above the enemy.
            Vector3 minVelocity = new Vector3(-10f, 5f, 0f) + velocity;
            Vector3 maxVelocity = new Vector3(10f, 20f, 0f) + velocity;

            Vector3 pos = _transform.position + new Vector3(0, 1, 0);

            // At low quality, half as many coins drop and each is worth 2. For example, 7 coins
            // become 3 drops worth 6 in total.
            int div = AdventureBeaksQuality.highDropCoins ? 1 : 2;

            int coinCount = coins / div;
            for (int i = 0; i < coinCount; i++)
            {
                DropCoin c = dropCoin.GetNext(pos, Quaternion.identity) as DropCoin;
                c.Drop(minVelocity, maxVelocity, div);
            }
        }

        if (_mover)
        {
            _mover.Subscribe(null);
        }
        // Detached from its parent, the body no longer follows the path mover's transform.
        _transform.parent = null;
        _collider.enabled = false;

        return true;
    }

    public override void OnDeserialized(GRList<SaveableObject> objects)
    {
        base.OnDeserialized(objects);

        // The material reflects whether enemies were invincible when this enemy was loaded.
        if (GameState.enemiesInvincible)
        {
            enemyRenderer.sharedMaterial = invincibleMaterial;
        }
        else
        {
            enemyRenderer.sharedMaterial = _defaultMaterial;
        }

        // _mover is cleared first, so an enemy without a PathMover parent keeps no mover from a
        // previous use.
        _mover = null;
        Transform parent = _transform.parent;
        if (!parent) return;

        _mover = parent.GetComponent<PathMover>();
        if (!_mover) return;

        _transform.right = Vector3.right;

        _mover.Subscribe(OnStateChanged);
        Reset();
        StopAllCoroutines();
    }

    protected virtual void OnStateChanged(PathMoverPointAction p, float delay, bool reverse)
    {
        _action = p;
    }

    protected virtual void Ragdoll(Vector3 velocity)
    {
        // Each bone is handed to physics with the same impulse and its collider is enabled; the
        // Animation is turned off so it stops driving the bones.
        for (int i = 0; i < rigidbodies.Length; i++)
        {
            rigidbodies[i].isKinematic = false;
            rigidbodies[i].detectCollisions = true;
            rigidbodies[i].AddForce(velocity, ForceMode.Impulse);
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        anim.enabled = false;

        _ragdoll = true;
    }

    protected virtual void Reset()
    {
        _collider.enabled = true;

        // The main collider is re-enabled every time, but the bone pose is restored only when a
        // ragdoll is active.
        if (!_ragdoll) return;
        _ragdoll = false;

        for (int i = 0; i < rigidbodies.Length; i++)
        {
            rigidbodies[i].isKinematic = true;
            rigidbodies[i].detectCollisions = false;
            Transform t = rigidbodies[i].transform;
            t.localPosition = _positions[i];
            t.localRotation = _rotations[i];
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        anim.enabled = true;
    }

    protected virtual IEnumerator DelayedFree(float delay)
    {
        yield return new WaitForSeconds(delay);

        Free();
    }
}
