// Stand-in for UnityEngine.Transform: parent and children, local values and the world values made from
// them through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		/// <summary>
		/// This is the plain componentwise product of the local scales up the chain, ignoring
		/// rotations. Unity's lossyScale comes from the world matrix, so under rotated, unevenly
		/// scaled parents the two differ.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? ls : Scale(parentT.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parentT) {
				if (t == this) {
					Debug.LogError("Cannot make " + name + " a child of itself.");
					return;
				}
			}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Link(p);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.RefreshTree(gameObject);
		}

		void Link(Transform p)
		{
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
		}

		internal void CopyLocal(Transform src, Transform p)
		{
			Link(p);
			lp = src.lp;
			lr = src.lr;
			ls = src.ls;
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = lr * Scale(ls, point) + lp;
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (parentT != null)
				point = parentT.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(lr) * (point - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		// Detaches without messages (the object is being destroyed).
		internal void Unlink() { Link(null); }
	}
}
