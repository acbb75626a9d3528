// Stand-in for UnityEngine.Transform (Unity 3). The game is 2D: rotation is composed about z only,
// but positions, scales and rotations follow the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 m_euler;

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(m_euler); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_euler; }
			set { m_euler = new Vector3(Quaternion.Wrap(value.x), Quaternion.Wrap(value.y), Quaternion.Wrap(value.z)); }
		}

		public Vector3 eulerAngles
		{
			// Only z composes with the parent, whereas Unity composes full 3D rotations.
			get { return m_parent == null ? m_euler : new Vector3(m_euler.x, m_euler.y, Quaternion.Wrap(m_parent.eulerAngles.z + m_euler.z)); }
			set { localEulerAngles = m_parent == null ? value : new Vector3(value.x, value.y, value.z - m_parent.eulerAngles.z); }
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				eulerAngles = euler;
				position = pos;
			}
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return children.Count; } }

		internal Vector3 lossyScale
		{
			get
			{
				if (m_parent == null) return localScale;
				Vector3 p = m_parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + Quaternion.Euler(m_euler) * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 r = Quaternion.Euler(-m_euler.x, -m_euler.y, -m_euler.z) * (p - localPosition);
			return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
		}

		// Space.Self, as Unity's default: along the object's own axes.
		public void Translate(float x, float y, float z)
		{
			// Only the z angle orients the move, whereas Unity's Translate uses the full rotation.
			position = position + Quaternion.Euler(0, 0, eulerAngles.z) * new Vector3(x, y, z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// Any axis counts as +z or -z by the sign of its z, whereas Unity rotates about the
			// axis given.
			float a = axis.z < 0 ? -angle : angle;
			position = point + Quaternion.Euler(0, 0, a) * (position - point);
			localEulerAngles = m_euler + new Vector3(0, 0, a);
		}

		/// <summary>
		/// Searches direct children only, by exact name, whereas Unity's Find also accepts
		/// slash-separated paths.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform c in children)
				if (c.gameObject.name == name) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
