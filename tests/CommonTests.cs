/*
 * Exercises the static Common helpers against the process-wide sound table, store flags, ad
 * counters and UI, reading results back through Common queries or the action list that WJUtils
 * records. Sounds are addressed only by key: playing creates an entry, stopping removes it, and
 * unknown keys report -1. Store flags and the interstitial counter persist between tests. For that
 * reason the purchase test resets its flags in a finally block, and the interstitial test indexes
 * CalledActions from the count it finds on entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CommonTests
{
	[Fact]
	public void ASoundIsFoundPausedResumedAndStoppedByItsKey()
	{
		// A positive return means the key was in the table; the -1 checked at the end is the
		// failure value.
		Assert.True(Common.PlaySoundEffect("P003:002") > 0);
		Assert.NotNull(Common.FindSound("P003:002"));
		Assert.True(Common.IsPlaySoundEffect("P003:002"));
		Common.PauseEffect("P003:002");
		Assert.False(Common.IsPlaySoundEffect("P003:002"));
		Common.ResumeEffect("P003:002");
		// One 0.02 s frame is stepped before the check, so the resumed state is read only after an
		// update has run.
		EngineLoop.Step(0.02f);
		Assert.True(Common.IsPlaySoundEffect("P003:002"));
		Common.StopSoundEffect("P003:002");
		// Stopping removes the entry itself, not just the playback, so the lookup returns null.
		Assert.Null(Common.FindSound("P003:002"));
		Assert.Equal(-1, Common.PlaySoundEffect("P003:999"));
	}

	[Fact]
	public void TheShortFormsTakeTheRestFromTheSoundTable()
	{
		// "P003:002" loops at full volume; "P005:005" plays once at 0.7.
		Common.PlaySoundEffect("P003:002", 0.5f);
		Assert.True(Common.FindSound("P003:002").Source.loop);
		// The volume of 0 does not mute it: the asserted 0.7 is the table value, while the true
		// argument still forces looping.
		Common.PlaySoundEffect("P005:005", 0, true);
		AudioSource source = Common.FindSound("P005:005").Source;
		Assert.True(source.loop);
		Assert.Equal(0.7f, source.volume);
		Common.StopSoundEffect("P003:002");
		Common.StopSoundEffect("P005:005");
		Assert.Equal(-1, Common.PlaySoundEffect("P003:999", 0.5f));
	}

	[Fact]
	public void NothingIsOwnedUntilTheStoreSaysSo()
	{
		// The product ids come from StoreTemplate, so the test follows whatever ids the template
		// holds.
		string getAll = StoreTemplate.Tem("GetAll").IapId;
		string dessert = StoreTemplate.Tem("AllDessert").IapId;
		string ingredients = StoreTemplate.Tem("AllIngredients").IapId;
		Assert.False(Common.IsInAppPurchased());
		Assert.Equal("unknown", Common.GetIapGetAllPrice());
		// A product entry is a dictionary whose "productID" is matched and whose "productPrice" is
		// returned; ids with no match give "unknown".
		List<object> products = new List<object> { new Dictionary<string, object> { { "productID", getAll }, { "productPrice", "$2.99" } } };
		Assert.Equal("$2.99", Common.GetProductPriceByIapId(products, getAll));
		Assert.Equal("unknown", Common.GetProductPriceByIapId(products, dessert));
		try
		{
			// Dessert alone does not count as a full purchase; dessert plus ingredients does.
			WJUtils.SetInAppPurchased(dessert, true);
			Assert.True(Common.IsInAppDessertPurchased());
			Assert.False(Common.IsInAppPurchased());
			WJUtils.SetInAppPurchased(ingredients, true);
			Assert.True(Common.IsInAppPurchased());
			WJUtils.SetInAppPurchased(dessert, false);
			WJUtils.SetInAppPurchased(ingredients, false);
			// GetAll by itself counts as everything, ingredients included.
			WJUtils.SetInAppPurchased(getAll, true);
			Assert.True(Common.IsInAppPurchased());
			Assert.True(Common.IsInAppIngredientsPurchased());
		}
		finally
		{
			// Flags are cleared even on failure so later tests start with nothing owned.
			WJUtils.SetInAppPurchased(dessert, false);
			WJUtils.SetInAppPurchased(ingredients, false);
			WJUtils.SetInAppPurchased(getAll, false);
		}
	}

	[Fact]
	public void TheInterstitialShowsOnTheThirdRequestOrWhenForced()
	{
		// Forcing shows it at once and starts the count again.
		int shown = WJUtils.CalledActions.Count;
		Common.ShowChartBoost(false, true);
		Assert.Equal(31, WJUtils.CalledActions[shown++]);
		// After the forced show, two ordinary requests record nothing and the third records action
		// 31; the fourth starts a new count.
		Common.ShowChartBoost();
		Common.ShowChartBoost();
		Assert.Equal(shown, WJUtils.CalledActions.Count);
		Common.ShowChartBoost();
		Assert.Equal(31, WJUtils.CalledActions[shown++]);
		Common.ShowChartBoost();
		Assert.Equal(shown, WJUtils.CalledActions.Count);
	}

	[Fact]
	public void TheBannerKeepsTheLastPositionItWasShownAt()
	{
		// Each ShowAds call overwrites the stored position and makes the banner visible.
		Common.ShowAds(Common.AdsPosition.Top);
		Assert.Equal(Common.AdsPosition.Top, Common.GetAdsLastPos());
		Assert.True(WJUtils.IsAdsVisible());
		Common.ShowAds(Common.AdsPosition.Bottom);
		Assert.Equal(Common.AdsPosition.Bottom, Common.GetAdsLastPos());
		// No banner is really shown here, so there is no size to make room for.
		Assert.Equal(0f, Common.GetAdsRealSizeNgui().magnitude);
	}

	[Fact]
	public void TheParentsGatePassesOnlyOnTheRightAnswer()
	{
		foreach (string choice in new[] { "right", "wrong", "Close" })
		{
			int calls = 0;
			bool passed = false;
			ParentalControl.Popup(isPassed => { calls++; passed = isPassed; });
			GameObject gate = GameObject.Find("ParentalControl");
			// The question is split on spaces with the operands at positions 0 and 2, and the
			// expected answer is their product, e.g. "3 x 4" gives "12".
			string[] question = gate.transform.Find("Question").GetComponent<UILabel>().text.Split(' ');
			string answer = (int.Parse(question[0]) * int.Parse(question[2])).ToString();
			GameObject button = gate.transform.Find("Close").gameObject;
			// Close skips the search; otherwise Answer0 to Answer2 are checked, keeping a button
			// whose label matches the answer for "right" and one that differs for "wrong".
			for (int i = 0; choice != "Close" && i < 3; i++)
			{
				GameObject answerButton = gate.transform.Find("Answer" + i).gameObject;
				if ((answerButton.GetComponent<UILabel>().text == answer) == (choice == "right"))
				{
					button = answerButton;
				}
			}
			// Clicking twice and then expecting one call shows that the second click after a
			// choice is ignored.
			UICamera.Notify(button, "OnClick", null);
			UICamera.Notify(button, "OnClick", null);
			EngineLoop.Step(0.02f);
			Assert.Equal(1, calls);
			Assert.Equal(choice == "right", passed);
			// After one frame the gate object is gone whichever way it was closed.
			Assert.Null(GameObject.Find("ParentalControl"));
		}
	}
}
