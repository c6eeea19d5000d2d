// Stand-in for the Unity engine's Camera (UnityEngine): Camera.main, aspect, orthographic and
// perspective projection between world, viewport and screen points (the camera looks along its +z).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f;

		/// The first enabled camera on an active object tagged "MainCamera" (or named "Main Camera").
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
					if (c.gameObject.tag == "MainCamera" || c.name == "Main Camera" || c.name == "MainCamera") return c;
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z), w = h * aspect;
			if (h == 0f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(p.x / w * 0.5f + 0.5f, p.y / h * 0.5f + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
	}
}
