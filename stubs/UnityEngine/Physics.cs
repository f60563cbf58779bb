// Stand-in for the Unity engine, written from what src/ calls: 2D colliders and bodies (no gravity, no collisions),
// the overlap query, and particle emitters that count what they emit.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component { }

	public class Rigidbody : Component { }

	public class Collider2D : Component { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = new Vector2(1, 1);

		// the box in world space
		internal void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			Vector2 half = new Vector2(Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2);
			min = (Vector2)c - half;
			max = (Vector2)c + half;
		}

		internal bool Overlaps(BoxCollider2D other)
		{
			Bounds(out Vector2 min, out Vector2 max);
			other.Bounds(out Vector2 otherMin, out Vector2 otherMax);
			return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y;
		}
	}

	// mass 1
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force) { velocity = velocity + new Vector2(force.x * Time.deltaTime, force.y * Time.deltaTime); }
	}

	public class ParticleEmitter : Component
	{
		public int emitted { get; private set; }

		public void Emit(int count) { emitted += count; }
	}

	public static class Physics2D
	{
		// a box on a layer in the mask that the circle touches, else null
		public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
		{
			foreach(BoxCollider2D box in Engine.scene.Where(o => (layerMask.value & 1 << o.layer) != 0).SelectMany(o => o.components.OfType<BoxCollider2D>())) {
				box.Bounds(out Vector2 min, out Vector2 max);
				float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
				if(dx * dx + dy * dy <= radius * radius) return box;
			}
			return null;
		}

		// moves each body by its velocity, then sends the triggers
		internal static void Step(GameObject[] objects)
		{
			foreach(Rigidbody2D body in objects.SelectMany(o => o.components.OfType<Rigidbody2D>()).ToArray())
				body.transform.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime);
			Engine.Triggers(objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToArray());
		}
	}
}
