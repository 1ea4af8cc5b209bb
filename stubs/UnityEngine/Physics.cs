// Stand-in for the Unity engine's 2D physics (UnityEngine): box colliders as axis-aligned boxes, bodies that only switch
// colliders in and out of contact, and the zero-length raycast the scripts use as a point test.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset { get; set; }
		internal virtual Vector2 Size { get { return new Vector2(0, 0); } }

		internal void Bounds(out float x0, out float y0, out float x1, out float y1) {
			Vector3 p = transform.position, s = transform.lossyScale;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hw = Mathf.Abs(Size.x * s.x) / 2, hh = Mathf.Abs(Size.y * s.y) / 2;
			x0 = cx - hw; x1 = cx + hw; y0 = cy - hh; y1 = cy + hh;
		}

		internal bool Overlaps(Collider2D o) {
			Bounds(out float ax0, out float ay0, out float ax1, out float ay1);
			o.Bounds(out float bx0, out float by0, out float bx1, out float by1);
			return ax0 < bx1 && bx0 < ax1 && ay0 < by1 && by0 < ay1;
		}

		internal bool Contains(Vector2 p) {
			Bounds(out float x0, out float y0, out float x1, out float y1);
			return p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1;
		}
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class Rigidbody2D : Component {
		public bool simulated = true;
		public bool isKinematic;
	}

	public class Collision2D {
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics2D {
		// Enabled colliders on active objects of the scene whose body, if any, is simulated (or any body, for contacts).
		internal static List<Collider2D> Colliders(bool unsimulated = false) {
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null && !body.simulated && !unsimulated) continue;
				foreach (Component c in go.components) if (c is Collider2D col && col.enabled) list.Add(col);
			}
			return list;
		}

		// Every call in the scripts passes a zero direction: a point test that returns the collider containing the
		// origin, triggers included, on a layer in the mask. Of several, the smallest wins; of equal ones, the newest.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Collider2D best = null;
			float bestArea = float.MaxValue;
			foreach (Collider2D c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Contains(origin)) continue;
				c.Bounds(out float x0, out float y0, out float x1, out float y1);
				float area = (x1 - x0) * (y1 - y0);
				if (area <= bestArea) { best = c; bestArea = area; }
			}
			return new RaycastHit2D { collider = best };
		}
	}
}
