using System.Collections.Generic;
using UnityEngine.UI;

namespace DUI
{
	/// <summary>
	/// A full-screen panel. Every Show is kept in a history, so ShowPrevious (Android back, Escape)
	/// can go back from the current panel to the one shown before it.
	/// </summary>
	public class DUIPanel : DUIElement
	{
		/// <summary>
		/// Panels in the order they were last shown; the last one is the current panel.
		/// </summary>
		static readonly List<DUIPanel> history = new List<DUIPanel>();

		public override void Show(bool animate = true)
		{
			history.Remove(this);
			history.Add(this);
			base.Show(animate);
		}

		/// <summary>
		/// Goes back from the current panel when it is still shown and another was shown before it.
		/// </summary>
		public static void ShowPrevious()
		{
			if (history.Count < 2 || history[history.Count - 1].hidden)
				return;
			history[history.Count - 1].Back();
		}

		/// <summary>
		/// Hides this panel and shows the one shown before it. Screens that know where they came from
		/// override it; their back buttons call it too.
		/// </summary>
		public virtual void Back()
		{
			history.Remove(this);
			Hide();
			if (history.Count > 0)
				history[history.Count - 1].Show();
		}

		/// <summary>
		/// The start and game over screens call it when shown: going back ends there.
		/// </summary>
		protected static void ClearHistory()
		{
			history.Clear();
		}

		/// <summary>
		/// Sets the button's child Text to the label of key in the current language.
		/// </summary>
		protected static void SetLabel(Button button, string key)
		{
			button.GetComponentInChildren<Text>().text = Local.Localize(key);
		}
	}
}
