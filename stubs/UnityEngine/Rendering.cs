// Stand-in for the Unity engine: cameras, GUI elements, renderers, materials, lights, particles
// and gizmos. Nothing is drawn; each keeps the values the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		// The first enabled camera on an active object.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.scene) {
					Camera camera = go.camera;
					if (camera && camera.enabled && go.activeInHierarchy) {
						return camera;
					}
				}
				return null;
			}
		}

		// Orthographic: the camera's position is the screen's centre and orthographicSize is half
		// the screen height in world units; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pixels = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + local.x * pixels, Screen.height / 2f + local.y * pixels, local.z);
		}
	}

	public enum TextAlignment { Center }

	public enum TextAnchor { MiddleCenter }

	public class GUIText : Behaviour {
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 pixelOffset;
		public int fontSize;
		public Font font;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public float lineSpacing = 1;
	}

	public class GUITexture : Behaviour {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture2D texture;
		public Rect pixelInset;

		// Inside the inset placed at the object's position in screen fractions, while enabled and
		// active.
		public bool HitTest(Vector3 screenPosition) {
			if (!enabled || !gameObject.activeInHierarchy) {
				return false;
			}
			float left = transform.position.x * Screen.width + pixelInset.x;
			float bottom = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= left && screenPosition.x <= left + pixelInset.width
				&& screenPosition.y >= bottom && screenPosition.y <= bottom + pixelInset.height;
		}
	}

	public class Font : Object { }

	public class Texture2D : Object { }

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);

		public Material() { }

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			if (material) {
				copy.material = new Material(material);
			}
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public Color startColor = new Color(1, 1, 1, 1);
	}

	// Keeps the lines it is given, for the host to read.
	public static class Gizmos {
		public struct Line {
			public Vector3 from;
			public Vector3 to;
			public Color color;
		}

		public static List<Line> lines = new List<Line>();
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawLine(Vector3 from, Vector3 to) {
			lines.Add(new Line { from = from, to = to, color = color });
		}
	}
}
