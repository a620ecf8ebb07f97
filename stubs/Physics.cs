// A stand-in for the Unity engine: bodies that move by their velocity, and trigger contacts
// between circles and boxes. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	/// <summary>
	/// The radius scales with the larger of localScale x and y.
	/// </summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size;
	}

	public static class Physics2D
	{
		private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Moves every active body, then sends OnTriggerEnter2D to both objects of each pair that
		/// starts touching: at least one a trigger, at least one with a Rigidbody2D.
		/// </summary>
		internal static void Step()
		{
			List<Component> all = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
			HashSet<GameObject> moving = new HashSet<GameObject>();
			foreach (Rigidbody2D body in all.OfType<Rigidbody2D>())
			{
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				moving.Add(body.gameObject);
			}

			Collider2D[] colliders = all.OfType<Collider2D>().ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// An object deactivated earlier in this pass gets no further messages.
					if (!a.gameObject.activeSelf || !b.gameObject.activeSelf || a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger
						|| !moving.Contains(a.gameObject) && !moving.Contains(b.gameObject))
						continue;
					if (!Touch(a, b))
						contacts.Remove((a, b));
					else if (contacts.Add((a, b)))
						foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
							Engine.Each(self.gameObject, s => Engine.Send(s, "OnTriggerEnter2D", other));
				}
		}

		// A deactivated object forgets its contacts.
		internal static void Forget(GameObject go) => contacts.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go);

		// Circle against circle or box; the map's boxes never pair with each other.
		private static bool Touch(Collider2D a, Collider2D b)
		{
			if (a is BoxCollider2D)
				(a, b) = (b, a);
			CircleCollider2D circle = (CircleCollider2D)a;
			Vector2 p = circle.transform.position;
			float r = Radius(circle);
			if (b is CircleCollider2D other)
			{
				float reach = r + Radius(other);
				return (p - (Vector2)other.transform.position).sqrMagnitude < reach * reach;
			}
			BoxCollider2D box = (BoxCollider2D)b;
			Vector2 d = p - ((Vector2)box.transform.position + box.offset);
			float dx = Math.Max(Math.Abs(d.x) - box.size.x / 2f, 0f), dy = Math.Max(Math.Abs(d.y) - box.size.y / 2f, 0f);
			return dx * dx + dy * dy < r * r;
		}

		private static float Radius(CircleCollider2D c) => c.radius * Math.Max(Math.Abs(c.transform.localScale.x), Math.Abs(c.transform.localScale.y));
	}
}
