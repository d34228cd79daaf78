// Stand-in for the Unity engine's Camera: a perspective projection from its transform onto the fixed Screen size.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }
		float focal { get { return 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		// Pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = focal;
			float nx = p.x * f / aspect / p.z, ny = p.y * f / p.z;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
		}

		// From the near plane through the given pixel.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float f = focal;
			Vector3 d = new Vector3((position.x / Screen.width * 2f - 1f) * aspect / f, (position.y / Screen.height * 2f - 1f) / f, 1f);
			Quaternion rot = transform.rotation;
			return new Ray(transform.position + rot * (d * nearClipPlane), rot * d);
		}

		internal bool Sees(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return s.z > nearClipPlane && s.z < farClipPlane && s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height;
		}
	}
}
