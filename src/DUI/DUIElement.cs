using UnityEngine;

namespace DUI
{
	/// <summary>
	/// Base of every DUI panel. Show and Hide animate through OnAnimationPlay, whose value eases from
	/// 0 to 1 in both directions: 1 is the end state (shown after Show, hidden after Hide). Showing
	/// activates the GameObject first; hiding deactivates it at the end.
	/// </summary>
	public class DUIElement : MonoBehaviour
	{
		static readonly AnimationCurve ease = AnimationCurve.EaseInOut(0, 0, 1, 1);

		/// <summary>
		/// Anchored position when shown: where the element was built.
		/// </summary>
		public Vector2 visiblePos;

		/// <summary>
		/// Seconds of unscaled time a Show or Hide takes, so it also runs while the game is paused.
		/// </summary>
		public float animationTime = .25f;

		bool _hidden;

		/// <summary>
		/// True after Hide, and while the element's object is inactive.
		/// </summary>
		public bool hidden
		{
			get { return _hidden || !gameObject.activeSelf; }
			private set { _hidden = value; }
		}

		RectTransform _rectTransform;

		public RectTransform rectTransform
		{
			get
			{
				if (_rectTransform == null)
					_rectTransform = GetComponent<RectTransform>();
				return _rectTransform;
			}
		}

		bool _playing;

		float _time;

		Vector2 _fromPos;

		Vector2 _toPos;

		protected virtual void Awake()
		{
			visiblePos = rectTransform.anchoredPosition;
		}

		public virtual void Show(bool animate = true)
		{
			hidden = false;
			gameObject.SetActive(true);
			_fromPos = rectTransform.anchoredPosition;
			_toPos = visiblePos;
			Play(animate);
		}

		public virtual void Hide(bool animate = true)
		{
			hidden = true;
			_fromPos = rectTransform.anchoredPosition;
			// Slides one canvas height below the visible position.
			_toPos = visiblePos - new Vector2(0, DUIRoot.Instance.canvasSize.y);
			Play(animate);
		}

		void Play(bool animate)
		{
			_time = 0;
			_playing = animate && gameObject.activeInHierarchy;
			if (_playing)
			{
				OnAnimationPlay(0, 0);
			}
			else
			{
				OnAnimationPlay(1, 0);
				if (hidden)
					gameObject.SetActive(false);
			}
		}

		protected virtual void Update()
		{
			if (!_playing)
				return;
			_time += Time.unscaledDeltaTime;
			float norm = Mathf.Clamp01(_time / animationTime);
			OnAnimationPlay(ease.Evaluate(norm), _time);
			if (norm >= 1)
			{
				_playing = false;
				if (hidden)
					gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Called once per frame while animating; by default slides between the positions Show and
		/// Hide chose.
		/// </summary>
		public virtual void OnAnimationPlay(float value, float time)
		{
			rectTransform.anchoredPosition = Vector2.Lerp(_fromPos, _toPos, value);
		}
	}
}
