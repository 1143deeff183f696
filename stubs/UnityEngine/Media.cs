// Stand-in for the Unity engine's camera, raycast and audio: plain state and the screen-to-world mapping.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	// Orthographic over the 640x960 screen: orthographicSize world units from the centre to the top edge.
	public class Camera : Behaviour
	{
		public float orthographicSize = 2.4f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		float UnitsPerPixel { get { return orthographicSize * 2 / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(p);
			return new Ray { origin = new Vector3(o.x, o.y, transform.position.z), direction = new Vector3(0, 0, 1) };
		}
	}

	public static class Physics
	{
		// Hits the first active object on a layer of the mask with an enabled Collider, at the ray's point at z = 0.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (GameObject go in Engine.Objects)
			{
				Collider col = go.GetComponent<Collider>();
				if (col == null || !col.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				float t = ray.direction.z == 0 ? 0 : -ray.origin.z / ray.direction.z;
				hit.point = ray.origin + ray.direction * t;
				return true;
			}
			return false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
