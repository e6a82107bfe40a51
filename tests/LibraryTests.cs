using System.Collections.Generic;
using System.Reflection;
using HandyUtilities;
using UnityEngine;
using Xunit;

/// <summary>
/// Parts the game never calls, tested through their own calls.
/// </summary>
public class LibraryTests
{
	static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-3f; }

	// Timer fires on the frame its rate is reached and starts again from zero; a
	// non-looping one stays quiet until Reset.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Timer_FiresAtRate_LoopsOrWaitsForReset(bool loop)
	{
		EngineHost.Reset();
		EngineHost.Step(0.3f);
		var timer = new Timer(1f, loop);
		var fired = new List<int>();
		for (int frame = 1; frame <= 8; frame++)
			if (timer.Wait())
				fired.Add(frame);
		Assert.Equal(loop ? new[] { 4, 8 } : new[] { 4 }, fired);
		Assert.True(timer.IsExpired);
		Assert.False(timer.IsRunning);

		timer.Reset();
		Assert.False(timer.Wait());
		Assert.True(timer.IsRunning);
		timer.SetReady();
		Assert.True(timer.Wait());
	}

	// Grid: counts clamp to at least 3, lines sit at origin + i * size, lookups snap to the nearest
	// line (lower index on a tie) and GetPoint moves to the cell centre.
	[Fact]
	public void Grid_MapsPositionsToLinesAndCellCentres()
	{
		var grid = new Grid(2, 4, 0.5f, new Vector2(1f, -1f));
		Assert.Equal(3, grid.columnCount);
		Assert.Equal(4, grid.rowCount);
		Assert.Equal(2f, grid.GetColumn(2));
		Assert.Equal(0.5f, grid.GetRow(3));
		Assert.Equal(0f, grid.GetColumn(3));
		Assert.Equal(1f, grid.GetClosetColumn(1.25f));
		Assert.True(grid.GetPoint(new Vector2(1.6f, 0.1f)) == new Vector2(1.75f, 0.25f));
	}

	// CurvedAnimation: Start rewinds to the first key; each Evaluate samples, then advances by
	// delta * speed; past the last key it returns the last value and stops, or restarts when looping.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CurvedAnimation_EvaluatesCurveOverTime(bool loop)
	{
		var anim = new CurvedAnimation(AnimationCurve.Linear(1f, 0f, 2f, 4f), 2f, loop);
		anim.Start();
		var values = new List<float>();
		for (int i = 0; i < 6; i++)
			values.Add(anim.Evaluate(0.125f));
		Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f, 4f }, values.ConvertAll(v => (float)System.Math.Round(v, 3)));
		Assert.Equal(loop, anim.isAnimating);
		Assert.Equal(loop ? 0f : 4f, anim.Evaluate(0.125f), 3);

		anim.Start();
		anim.Evaluate(0.25f);
		anim.Pause();
		Assert.Equal(0.5f, anim.timeNormalized, 3);
		anim.Stop();
		Assert.Equal(1f, anim.time);
	}

	// The serializer's constructor skips Init; the first Evaluate initializes from the default curve.
	[Fact]
	public void CurvedAnimation_DefaultInitializesOnFirstEvaluate()
	{
		var anim = new CurvedAnimation();
		Assert.Equal(0f, anim.Evaluate(0.05f));
		Assert.Equal(0.5f, anim.Evaluate(0.05f), 3);
	}

	// Ranges: ints exclude max, floats include both ends; Increase shifts both bounds.
	[Fact]
	public void RandomRanges_StayWithinBounds()
	{
		Random.InitState(7);
		var ints = new RandomIntRange(1, 4);
		var floats = new RandomFloatRange(2f, 5f);
		for (int pass = 0; pass < 2; pass++)
		{
			var seen = new HashSet<int>();
			float top = 0f;
			for (int i = 0; i < 200; i++)
			{
				seen.Add(ints.Get());
				float f = floats.Get();
				Assert.InRange(f, 2f + pass, 5f + pass);
				top = Mathf.Max(top, f);
			}
			Assert.Equal(new HashSet<int> { 1 + 10 * pass, 2 + 10 * pass, 3 + 10 * pass }, seen);
			Assert.True(top > 4f + pass);
			ints.Increase(10);
			floats.Increase(1f);
		}
	}

	// PositionSaver: the parent is taken at construction, Save refreshes only the local pose, and
	// Restore reparents before writing it so the local values survive the move.
	[Fact]
	public void PositionSaver_RestoresLocalPoseUnderOriginalParent()
	{
		EngineHost.Reset();
		var home = new GameObject("home").transform;
		home.position = new Vector3(10f, 0f, 0f);
		home.localScale = Vector3.one * 2f;
		home.localEulerAngles = new Vector3(0f, 90f, 0f);
		var other = new GameObject("other").transform;
		var item = new GameObject("item").transform;
		item.SetParent(home);
		var saver = new PositionSaver(item);

		item.SetParent(other);
		item.localPosition = new Vector3(1f, 2f, 3f);
		item.localScale = new Vector3(3f, 3f, 3f);
		item.localEulerAngles = new Vector3(0f, 0f, 30f);
		saver.Save();
		item.SetParent(null);
		item.position = new Vector3(-5f, -5f, -5f);
		item.localEulerAngles = new Vector3(45f, 0f, 0f);

		saver.Restore();
		Assert.Same(home, item.parent);
		Assert.True(Near(new Vector3(1f, 2f, 3f), item.localPosition));
		Assert.True(Near(new Vector3(3f, 3f, 3f), item.localScale));
		Assert.True(Near(new Vector3(0f, 0f, 30f), item.localEulerAngles));
	}

	// Rigidbody2DPositionSaver restores the pose and leaves the body non-kinematic.
	[Fact]
	public void Rigidbody2DPositionSaver_RestoresAndReleasesBody()
	{
		EngineHost.Reset();
		var body = new GameObject("body").AddComponent<Rigidbody2D>();
		body.transform.localPosition = new Vector3(1f, 1f, 0f);
		body.isKinematic = true;
		var saver = new Rigidbody2DPositionSaver(body);
		body.transform.localPosition = new Vector3(4f, 0f, 0f);

		saver.Restore();
		Assert.True(Near(new Vector3(1f, 1f, 0f), body.transform.localPosition));
		Assert.False(body.isKinematic);
	}

	// The diagonal in inches from the display metrics; 6 inches or more is a tablet.
	[Theory]
	[InlineData(1080, 1920, 420f, 5.245, false)]
	[InlineData(1600, 2560, 320f, 9.434, true)]
	[InlineData(0, 960, 160f, 6.0, true)]
	public void AndroidUtil_ScreenDiagonalAndTablet(int width, int height, float dpi, double inches, bool tablet)
	{
		var saved = (EngineHost.Platform, EngineHost.ScreenWidth, EngineHost.ScreenHeight, EngineHost.Dpi);
		var cache = typeof(AndroidUtil).GetField("androidUtil", BindingFlags.NonPublic | BindingFlags.Static);
		try
		{
			(EngineHost.Platform, EngineHost.ScreenWidth, EngineHost.ScreenHeight, EngineHost.Dpi) = ("android", width, height, dpi);
			cache.SetValue(null, null);
			var util = AndroidUtil.SharedInstance();
			Assert.Equal(inches, util.size, 3);
			Assert.Equal(tablet, util.tablet);
		}
		finally
		{
			(EngineHost.Platform, EngineHost.ScreenWidth, EngineHost.ScreenHeight, EngineHost.Dpi) = saved;
			cache.SetValue(null, null);
		}
	}

	public class TestSettings : EditorSettings<TestSettings>
	{
	}

	// Instance is the one last set.
	[Fact]
	public void EditorSettings_InstanceIsTheOneSet()
	{
		var first = ScriptableObject.CreateInstance<TestSettings>();
		var second = ScriptableObject.CreateInstance<TestSettings>();
		TestSettings.SetIntance(first);
		Assert.Same(first, TestSettings.Instance);
		TestSettings.SetIntance(second);
		Assert.Same(second, TestSettings.Instance);
	}

	static Database MakeDatabase(params Character[] characters)
	{
		EngineHost.Reset();
		var db = new GameObject("db").AddComponent<Database>();
		db.charachters.AddRange(characters);
		return db;
	}

	// Removed characters are dropped, saved entries load by index (defaults always
	// unlocked), missing entries are seeded from the inspector values, and Save writes back.
	[Fact]
	public void Database_LoadSeedsMissingAndSaveWritesBack()
	{
		var free = new Character { name = "free", defaultCharacter = true };
		var gone = new Character { name = "gone", remove = true };
		var bought = new Character { name = "bought" };
		var fresh = new Character { name = "fresh", hidden = true, defaultCharacter = true };
		var shop = new Character { name = "shop", unlocked = true };
		var db = MakeDatabase(free, gone, bought, fresh, shop);
		var saved = new[] { new Character.Data { unlocked = false }, new Character.Data { unlocked = true, hidden = true } };

		var data = db.LoadCharacters(saved);
		Assert.Equal(new[] { free, bought, fresh, shop }, db.charachters);
		Assert.Equal(4, data.Length);
		Assert.True(free.unlocked);
		Assert.True(bought.unlocked && bought.hidden);
		Assert.True(data[2].unlocked && data[2].hidden);
		Assert.True(data[3].unlocked && !data[3].hidden);

		bought.hidden = false;
		free.unlocked = false;
		data = db.SaveCharacters(data);
		Assert.False(data[0].unlocked);
		Assert.False(data[1].hidden);
	}

	// Saved entries beyond the character list are dropped.
	[Fact]
	public void Database_LoadDropsExtraSavedEntries()
	{
		var only = new Character { name = "only" };
		var db = MakeDatabase(only);
		var data = db.LoadCharacters(new[] { new Character.Data { unlocked = true }, new Character.Data() });
		Assert.Single(data);
		Assert.True(only.unlocked);
	}
}
