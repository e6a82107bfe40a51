using UnityEngine;

namespace DUI
{
	/// <summary>
	/// The root canvas of the DUI panels; canvasSize is its size in canvas units.
	/// </summary>
	public class DUIRoot : MonoBehaviour
	{
		public static DUIRoot Instance { get; private set; }

		public Vector2 canvasSize
		{
			get { return GetComponent<RectTransform>().sizeDelta; }
		}

		void Awake()
		{
			Instance = this;
		}
	}
}
