/*
 * Pooled coin that is thrown with a random velocity and, after a random delay, credits its amount
 * to the coin bank if one exists and then frees itself. OnAdd gives each pooled coin the shared
 * coin mesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropCoin : RecycleableObject
{
    public float minDuration = 0.5f;
    public float maxDuration = 1f;

    public override void OnAdd(ObjectRecycler r, RecycleableObject prefab, LinkedListNode<RecycleableObject> node)
    {
        base.OnAdd(r, prefab, node);
        GetComponent<MeshFilter>().sharedMesh = CoinMeshAnimator.mesh;
    }

    public void Drop(Vector3 minVelocity, Vector3 maxVelocity, int amount = 1)
    {
        Vector3 velocity = VectorUtils.RandomBetweenRange(minVelocity, maxVelocity);
        rigidbody.velocity = velocity;
        StartCoroutine(Collect(amount));
    }

    protected IEnumerator Collect(int amount)
    {
        // The delay is drawn between minDuration and maxDuration seconds.
        float duration = Random.Range(minDuration, maxDuration);
        yield return new WaitForSeconds(duration);

        if (UICoinBank.instance != null)
        {
            UICoinBank.instance.AddCoin(_transform, amount);
        }

        Free();
    }
}
