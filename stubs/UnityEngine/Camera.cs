// Stand-in for UnityEngine.Camera and RenderingPath: settings, Camera.main, and a plain perspective projection.
using System;

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		// The screen the projection is for.
		const int pixelWidth = 1280, pixelHeight = 720;

		/// The first enabled camera on a live object tagged "MainCamera", or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindLive<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		/// Pixels from the bottom left in x and y, and distance along the view direction in z.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * p.z;
			if (h == 0f)
				return new Vector3(pixelWidth / 2f, pixelHeight / 2f, 0f);
			float aspect = (float)pixelWidth / pixelHeight;
			return new Vector3((1f + p.x / (h * aspect)) * pixelWidth / 2f, (1f + p.y / h) * pixelHeight / 2f, p.z);
		}
	}

	public class Canvas : Behaviour
	{
	}
}
