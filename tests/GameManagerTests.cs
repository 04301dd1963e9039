/*
 * Runs the shared GameManager singleton through cooking flows, guest and dish rotation, heart and
 * level progress, and kept result dishes. Progress is written to PlayerPrefs, so the tests that
 * depend on saved levels clear it first and then read back through a new UserData. Event handlers
 * and result objects are removed afterwards because the singleton outlives each test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are shared by the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
	static GameManager Game { get { return Singleton<GameManager>.Instance; } }

	[Fact]
	public void SetFoodQueuesTheDishStepsInTemplateOrder()
	{
		// Each query returns the upcoming step and GoToNextOperator moves past it; IsLastOperate
		// turns true only after all four are used.
		Game.SetFood(1001);
		foreach (string step in new[] { "P001", "P002", "P003", "P004" })
		{
			Assert.False(Game.IsLastOperate());
			Assert.Equal(step, Game.QueryNextOperatorScene());
			Game.GoToNextOperator();
		}
		Assert.True(Game.IsLastOperate());
		Assert.Equal(1001, Game.GetFood());
	}

	[Fact]
	public void GoToLastOperatorEndsTheFlowOnItsFinalStep()
	{
		Game.SetFood(1007);
		Assert.Equal("P020", Game.GoToLastOperator());
		Assert.True(Game.IsLastOperate());
	}

	[Fact]
	public void GuestsAndDishesComeInTurnAndWrapAround()
	{
		// Dishes rotate through 1001 to 1007 from wherever the counter stands, e.g. after 1006
		// come 1007 and then 1001; guests rotate in the same way over four ids.
		int first = Game.RndomFood();
		for (int i = 1; i <= 7; i++)
		{
			int food = Game.RndomFood();
			Assert.Equal(1001 + (first - 1001 + i) % 7, food);
			Assert.Equal(food, Game.ExpectFoodId);
		}
		first = Game.RndomGuest();
		for (int i = 1; i <= 4; i++)
		{
			Assert.Equal(1001 + (first - 1001 + i) % 4, Game.RndomGuest());
		}
	}

	[Fact]
	public void HeartsRaiseTheChefLevelAndTheRestIsCarried()
	{
		PlayerPrefs.DeleteAll();
		List<string> events = new List<string>();
		GameManager.LevelEventNotify onHeart = (level, hearts) => events.Add("heart " + level + " " + hearts);
		GameManager.LevelEventNotify onLevel = (level, hearts) => events.Add("level " + level + " " + hearts);
		Game.OnHeartUp += onHeart;
		Game.OnChefLevelUp += onLevel;
		try
		{
			// At level 1, 14 hearts stay below the level-up, and 3 more make 17, which gives level
			// 2 with 2 carried, so 15 are needed here.
			Assert.False(Game.AddHeart(14));
			Assert.True(Game.AddHeart(3));
		}
		finally
		{
			Game.OnHeartUp -= onHeart;
			Game.OnChefLevelUp -= onLevel;
		}
		Assert.Equal(new[] { "heart 1 14", "level 2 2" }, events);
		// A new UserData reads the same values back from PlayerPrefs.
		UserData fresh = new UserData();
		Assert.Equal(2, (int)fresh.GetValue("ChefLevel", 1));
		Assert.Equal(2, (int)fresh.GetValue("HeartCount", 0));
	}

	[Fact]
	public void TheMaxLevelKeepsNoHearts()
	{
		PlayerPrefs.DeleteAll();
		// From level 4, 125 hearts reach the top level with none kept, and further hearts neither
		// level up nor count.
		Singleton<UserData>.Instance.SetValue("ChefLevel", 4);
		Assert.True(Game.AddHeart(125));
		Assert.Equal(5, Game.ChefLevel);
		Assert.Equal(0, Game.HeartCount);
		Assert.False(Game.AddHeart(1));
		Assert.Equal(0, Game.HeartCount);
	}

	[Fact]
	public void ResultDishesOutliveALevelLoadUntilRemoved()
	{
		Game.RemoveResult();
		Game.PushResult(new GameObject("cake"));
		// The pushed dish survives a level load and one frame, and it is gone only after
		// RemoveResult.
		Application.LoadLevel("Main");
		EngineLoop.Step(0.02f);
		Assert.Equal(1, Game.QueryResultFoodCount());
		Assert.Equal("cake", Game.ResultContainer.transform.GetChild(0).name);
		Game.RemoveResult();
		Assert.Equal(0, Game.QueryResultFoodCount());
	}
}
