// Stand-in for the Unity engine: Time (not Unity's code; written from the game's calls). The clock advances only by EngineHost.Step.
namespace UnityEngine
{
	public class Time
	{
		internal static double time_, realtime;
		static float _deltaTime, _unscaledDeltaTime, _timeScale = 1f;
		static int _frameCount;

		public static float deltaTime
		{
			get { return _deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return _unscaledDeltaTime; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount
		{
			get { return _frameCount; }
		}

		internal static void Advance(float dt)
		{
			_unscaledDeltaTime = dt;
			_deltaTime = dt * _timeScale;
			time_ += _deltaTime;
			realtime += dt;
			_frameCount++;
		}

		internal static void Reset()
		{
			time_ = realtime = 0;
			_deltaTime = _unscaledDeltaTime = 0f;
			_timeScale = 1f;
			_frameCount = 0;
		}
	}
}
