// Stand-in for Unity 4.x's Transform (UnityEngine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale relative to the parent, and the hierarchy. World values are worked out
	/// from the parents each time they are asked for.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		internal Transform()
		{
		}

		#region Hierarchy

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>
		/// Enumerates a copy of the children, so re-parenting inside a foreach still visits every
		/// child that was there at the start; Unity's enumerator reads the live children by index
		/// and can skip some.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(_children).GetEnumerator();
		}

		internal Transform GetRoot()
		{
			Transform t = this;
			while ((object)t._parent != null)
			{
				t = t._parent;
			}
			return t;
		}

		void SetParent(Transform newParent)
		{
			if ((object)newParent == (object)_parent)
			{
				return;
			}
			for (Transform t = newParent; (object)t != null; t = t._parent)
			{
				if ((object)t == this)
				{
					Debug.LogError("Can't make a transform a child of itself: " + name);
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = _gameObject.activeInHierarchy;
			SetParentRaw(newParent);
			position = worldPosition;
			rotation = worldRotation;
			if ((object)newParent == null)
			{
				_localScale = worldScale;
			}
			else
			{
				Vector3 s = newParent.lossyScale;
				_localScale = new Vector3(Divide(worldScale.x, s.x), Divide(worldScale.y, s.y), Divide(worldScale.z, s.z));
			}
			if (wasActive != _gameObject.activeInHierarchy)
			{
				_gameObject.RefreshTree();
			}
		}

		internal void SetParentRaw(Transform newParent)
		{
			if ((object)_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = newParent;
			if ((object)newParent != null)
			{
				newParent._children.Add(this);
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		#endregion

		#region Local and world values

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return (object)_parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
			set { _localPosition = (object)_parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The world scale along the object's own axes.</summary>
		public Vector3 lossyScale
		{
			get
			{
				if ((object)_parent == null)
				{
					return _localScale;
				}
				Matrix4x4 m = localToWorldMatrix;
				Quaternion r = rotation;
				return new Vector3(
					Vector3.Dot(r * Vector3.right, m.MultiplyVector(Vector3.right)),
					Vector3.Dot(r * Vector3.up, m.MultiplyVector(Vector3.up)),
					Vector3.Dot(r * Vector3.forward, m.MultiplyVector(Vector3.forward)));
			}
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return (object)_parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return localToWorldMatrix.MultiplyPoint3x4(position);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(position);
		}

		#endregion

		#region Rotate

		public void Rotate(Vector3 eulerAngles)
		{
			_localRotation = _localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		#endregion

		internal override void DestroyNow()
		{
			Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
		}
	}
}
