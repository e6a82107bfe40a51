// Stand-in for the Unity engine: Camera, Canvas, CanvasGroup and their enums; nothing is drawn (not Unity's code; written from the game's calls).
using System;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera,
		WorldSpace
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class Camera : Behaviour
	{
		/// <summary>The first active and enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var camera in FindObjectsOfType<Camera>())
					if (camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
						return camera;
				return null;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Quaternion q = Quaternion.Euler(transform.eulerAngles);
			float vx = position.x / pixelWidth * 2f - 1f, vy = position.y / pixelHeight * 2f - 1f;
			float h = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var local = new Vector3(vx * h * aspect, vy * h, position.z);
			return transform.position + q * local;
		}
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}
}
