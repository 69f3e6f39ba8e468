// Stand-in for Unity's cameras and physics queries (UnityEngine): axis-aligned box colliders, 2D
// triggers (sent by the loop in Engine.cs), the zero-direction 2D raycast that the scripts use as a
// point test, 3D raycasts against boxes, and an orthographic camera with rotation and a projection
// that CamFlip may mirror.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual Vector2 half => Vector2.zero;
		Vector3 centre => transform.position + offset;
		internal bool Overlaps(Collider2D o) =>
			Math.Abs(centre.x - o.centre.x) < half.x + o.half.x && Math.Abs(centre.y - o.centre.y) < half.y + o.half.y;
		internal bool Contains(Vector2 p) => Math.Abs(p.x - centre.x) <= half.x && Math.Abs(p.y - centre.y) <= half.y;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half => new Vector2(size.x * Math.Abs(transform.localScale.x) / 2, size.y * Math.Abs(transform.localScale.y) / 2);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		// Only a zero direction is used by the scripts: the first active collider under the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
			new RaycastHit2D { collider = Live<Collider2D>(layerMask).FirstOrDefault(c => c.Contains(origin)) };
		internal static IEnumerable<T> Live<T>(int mask) where T : Behaviour =>
			Engine.objects.Where(g => g.activeInHierarchy && (mask & 1 << g.layer) != 0).SelectMany(g => g.comps.OfType<T>()).Where(c => c.enabled);
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		// The nearest box on the mask that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default;
			foreach (BoxCollider b in Physics2D.Live<BoxCollider>(layerMask))
			{
				Vector3 c = b.transform.position + b.center, s = b.transform.localScale;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { c.x - Math.Abs(b.size.x * s.x) / 2, c.y - Math.Abs(b.size.y * s.y) / 2, c.z - Math.Abs(b.size.z * s.z) / 2 };
				float[] hi = { 2 * c.x - lo[0], 2 * c.y - lo[1], 2 * c.z - lo[2] };
				float tin = 0, tout = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) tout = -1; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					tin = Math.Max(tin, Math.Min(t1, t2));
					tout = Math.Min(tout, Math.Max(t1, t2));
				}
				if (tin <= tout && (hit.collider == null || tin < hit.distance)) hit = new RaycastHit { collider = b, distance = tin };
			}
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the host adds the game's own, as its project settings would.
		public static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
		public static int NameToLayer(string n) => layers.TryGetValue(n, out int l) ? l : -1;
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class GL
	{
		public static bool invertCulling;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		Matrix4x4? proj;
		public static Camera main =>
			Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (proj != null) return proj.Value;
				Matrix4x4 m = Matrix4x4.Scale(new Vector3(1 / (orthographicSize * Screen.width / Screen.height), 1 / orthographicSize, -2 / (farClipPlane - nearClipPlane)));
				m[2, 3] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				return m;
			}
			set => proj = value;
		}
		public void ResetProjectionMatrix() => proj = null;
		public void ResetWorldToCameraMatrix() { }

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Matrix4x4 p = projectionMatrix;
			float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
			return transform.position + transform.rotation * new Vector3((nx - p[0, 3]) / p[0, 0], (ny - p[1, 3]) / p[1, 1], s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Matrix4x4 p = projectionMatrix;
			Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((p[0, 0] * v.x + p[0, 3] + 1) / 2 * Screen.width, (p[1, 1] * v.y + p[1, 3] + 1) / 2 * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s) =>
			new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}
}
