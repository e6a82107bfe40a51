/// <summary>
/// The game's events. Game raises the run, score and coin events; the screens raise their button
/// events.
/// </summary>
public static class EventManager
{
	public enum GameOverScreen { ShareButton }

	public enum GamePlayScreen { PauseButton }

	public static GameEvent onRunDidStart;
	public static GameEvent<int> onCoinAmountDidChange;
	public static GameEvent<int> onScoreDidChange;
	public static GameEvent<int> onNewBestScored;
	public static GameEvent<GameOverScreen> gameOverScreenEvents;
	public static GameEvent<GamePlayScreen> gamePlayScreenEvents;
	public static GameEvent<string, float> worldSurvivalTimeDurationEvent;
	public static GameEvent<float> overallSurvivalTimeDurationEvent;

	static EventManager()
	{
		Init();
	}

	/// <summary>
	/// Replaces every event with one that has no listeners. Game calls it when its scene starts, so
	/// listeners of an unloaded scene drop out.
	/// </summary>
	public static void Init()
	{
		onRunDidStart = new GameEvent();
		onCoinAmountDidChange = new GameEvent<int>();
		onScoreDidChange = new GameEvent<int>();
		onNewBestScored = new GameEvent<int>();
		gameOverScreenEvents = new GameEvent<GameOverScreen>();
		gamePlayScreenEvents = new GameEvent<GamePlayScreen>();
		worldSurvivalTimeDurationEvent = new GameEvent<string, float>();
		overallSurvivalTimeDurationEvent = new GameEvent<float>();
	}
}
