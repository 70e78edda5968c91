/*
 * Keeps a jointed hat from straying from its connected body. Each LateUpdate, if the joint anchor
 * is more than 0.2 units from its starting spot in the body's local space, the hat is moved back
 * to 0.2 units along the same direction.
 */
using UnityEngine;

public class Hat : MonoBehaviour
{
    public ConfigurableJoint joint;

    protected Vector3 _initialPosition;

    protected Transform _transform;

    void Awake()
    {
        _transform = transform;

        _initialPosition = joint.connectedBody.transform.InverseTransformPoint(_transform.TransformPoint(joint.anchor));
    }

    void LateUpdate()
    {
        Vector3 jointPos = _transform.TransformPoint(joint.anchor);
        Vector3 localPos = joint.connectedBody.transform.InverseTransformPoint(jointPos);

        // 0.04 is 0.2 squared, so this compares distances without a square root.
        if (Vector3.SqrMagnitude(_initialPosition - localPos) > 0.04f)
        {
            Vector3 pos = joint.connectedBody.transform.TransformPoint(_initialPosition + (localPos - _initialPosition).normalized * 0.2f);
            _transform.position += pos - jointPos;
        }
    }
}
