using UnityEngine;
using UnityEngine.EventSystems;

namespace DUI
{
	/// <summary>
	/// Catches a pointer press on its rect and raises onPointerDown.
	/// </summary>
	public class DUIRaycaster : MonoBehaviour, IPointerDownHandler
	{
		public event System.Action onPointerDown;

		public void OnPointerDown(PointerEventData eventData)
		{
			if (onPointerDown != null)
				onPointerDown();
		}
	}
}
