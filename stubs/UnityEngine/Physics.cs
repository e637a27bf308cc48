// Stand-in of the Unity engine: vectors, maths and the small box physics, written from what the
// game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
		{
			return vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1, gravityScale = 1, drag;
		public Vector2 velocity;
		public Vector2 position { get { return transform.position; } }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity = velocity + force * ((mode == ForceMode2D.Force ? Time.fixedStep : 1) / mass);
		}
	}

	// An axis-aligned box centred on its object.
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		internal Rigidbody2D body { get { return GetComponent<Rigidbody2D>() ?? transform.root.GetComponent<Rigidbody2D>(); } }

		// How far the two boxes reach into each other along x and y; negative is a gap.
		internal Vector2 Overlap(Collider2D other)
		{
			Vector2 a = transform.position, b = other.transform.position;
			return new Vector2((size.x + other.size.x) / 2 - Math.Abs(a.x - b.x), (size.y + other.size.y) / 2 - Math.Abs(a.y - b.y));
		}

		// Whether the segment from a to b touches the box: clipped against each axis in turn.
		internal bool Crosses(Vector2 a, Vector2 b)
		{
			Vector2 c = transform.position;
			float from = 0, to = 1;
			return Clip(a.x, b.x - a.x, c.x - size.x / 2, c.x + size.x / 2, ref from, ref to)
				&& Clip(a.y, b.y - a.y, c.y - size.y / 2, c.y + size.y / 2, ref from, ref to);
		}

		static bool Clip(float start, float delta, float low, float high, ref float from, ref float to)
		{
			if (delta == 0) return start >= low && start <= high;
			float t1 = (low - start) / delta, t2 = (high - start) / delta;
			from = Math.Max(from, Math.Min(t1, t2));
			to = Math.Min(to, Math.Max(t1, t2));
			return from <= to;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Host.layers, layerName); }
	}

	public static class Physics2D
	{
		const float touch = 0.01f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static bool Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			return Host.Components<Collider2D>().Any(c => (layerMask >> c.gameObject.layer & 1) == 1 && c.Crosses(start, end));
		}

		// One step: gravity, drag and motion; solid boxes pushed out of static ones; then the
		// messages of the pairs that start or stop touching.
		internal static void Step()
		{
			var colliders = Host.Components<Collider2D>();
			var statics = colliders.Where(s => s.body == null && !s.isTrigger).ToList();
			foreach (var body in Host.Components<Rigidbody2D>())
			{
				body.velocity.y -= 9.81f * body.gravityScale * Time.fixedStep;
				body.velocity = body.velocity * Math.Max(0, 1 - body.drag * Time.fixedStep);
				body.transform.position += (Vector3)(body.velocity * Time.fixedStep);
				foreach (var c in colliders.Where(c => c.body == body && !c.isTrigger))
					foreach (var s in statics)
					{
						var o = c.Overlap(s);
						if (o.x <= 0 || o.y <= 0) continue;
						var p = c.transform.position - s.transform.position;
						if (o.x < o.y)
						{
							body.transform.position += new Vector3(o.x * Mathf.Sign(p.x), 0, 0);
							body.velocity.x = 0;
						}
						else
						{
							body.transform.position += new Vector3(0, o.y * Mathf.Sign(p.y), 0);
							body.velocity.y = 0;
						}
					}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					var o = a.Overlap(b);
					if (a.gameObject != b.gameObject && (a.body != null || b.body != null) && o.x >= -touch && o.y >= -touch)
						now.Add((a, b));
				}
			foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
			{
				Enter(a, b);
				Enter(b, a);
			}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
			{
				Host.Send(a.gameObject, "OnTriggerExit2D", b);
				Host.Send(b.gameObject, "OnTriggerExit2D", a);
			}
			touching = now;
		}

		static void Enter(Collider2D self, Collider2D other)
		{
			if (self.isTrigger || other.isTrigger)
				Host.Send(self.gameObject, "OnTriggerEnter2D", other);
			else
				Host.Send(self.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
		}
	}
}
