/*
 * Pooled physics body that carries one broken-off platform segment. Setup sizes its box collider
 * to width by height tiles and applies half the given velocity as an impulse at the collider point
 * nearest the hit position.
 */
using UnityEngine;

public class DestructibleBlockParent : RecycleableObject
{
    protected BoxCollider _collider;
    protected Rigidbody _rigidbody;

    protected override void Awake()
    {
        base.Awake();

        _collider = this.collider as BoxCollider;
        _rigidbody = this.rigidbody;
    }

    public void Setup(int width, int height, Vector3 pos, Vector3 vel)
    {
        _collider.size = new Vector3(width, height, 1f);
        Vector3 closestPoint = _collider.ClosestPointOnBounds(pos);
        _rigidbody.AddForceAtPosition(vel * 0.5f, closestPoint, ForceMode.Impulse);
    }
}
