/*
 * Checks three small data pieces. DataValue converts between strings and numbers in both
 * directions. An asset-bundle manifest survives a JSON round trip. StagePerformer queues stage
 * changes and applies them on Update, calling the enter, update and exit callbacks, which write to
 * a shared log.
 */
using System.Collections.Generic;
using Xunit;

public class DataTests
{
	[Fact]
	public void DataValueCrossesTypesAndReadsZeroWhenEmpty()
	{
		Assert.Equal(3, (int)(DataValue)"3");
		Assert.Equal("200", (string)(DataValue)200);
		Assert.Equal((byte)200, (byte)(DataValue)"200");
		// Unparsable text and an empty value both read as 0, and an empty value prints as "0".
		Assert.Equal(0, (int)(DataValue)"apple");
		Assert.Equal(0, (int)new DataValue());
		Assert.Equal("0", (string)new DataValue());
	}

	[Fact]
	public void ManifestJsonReadsBackTheSameEntries()
	{
		AssetsBundleMainfest manifest = new AssetsBundleMainfest();
		// ResVersion takes the uncompressed CRC, the compressed CRC and the version, in that
		// order, as the reads below confirm.
		manifest.ResMainfest.Add("ui/home", new AssetsBundleMainfest.ResVersion("a1", "b2", 3));
		manifest.ResMainfest.Add("audio/title", new AssetsBundleMainfest.ResVersion("c3", "d4", 1));
		AssetsBundleMainfest copy = new AssetsBundleMainfest();
		copy.Serialize(manifest.ToJson());
		Assert.Equal(2, copy.ResMainfest.Count);
		AssetsBundleMainfest.ResVersion home = copy.ResMainfest["ui/home"];
		Assert.Equal(3, home.Version);
		Assert.Equal("a1", home.UncompressCRC);
		Assert.Equal("b2", home.CompressCRC);
		Assert.Equal("c3", copy.ResMainfest["audio/title"].UncompressCRC);
		// An empty manifest gives an empty string, and serializing that clears any entries already
		// held.
		Assert.Equal(string.Empty, new AssetsBundleMainfest().ToJson());
		copy.Serialize(new AssetsBundleMainfest().ToJson());
		Assert.Empty(copy.ResMainfest);
	}

	[Fact]
	public void StagesSwitchOnTheNextUpdate()
	{
		UnityEngine.EngineLoop.Step(0.05f);
		List<string> log = new List<string>();
		StagePerformer performer = new StagePerformer();
		foreach (string name in new[] { "Enter", "Sit" })
		{
			performer.Add(name, s => log.Add("enter " + s.Name + " after " + s.LastStage + " at " + s.TickTime),
				s => log.Add("update " + s.Name + " " + s.TickTime), s => log.Add("exit " + s.Name));
		}
		performer.SetNextStage("Enter");
		// SetNextStage only queues; nothing changes until Update.
		Assert.Equal("None", performer.GetCurStage());
		performer.Update();
		performer.Update();
		performer.SetNextStage("Enter");
		// Of two requests made before one Update, only the last is entered.
		performer.SetNextStage("Sit");
		performer.Update();
		performer.SetNextStage("Enter");
		performer.Update();
		performer.SetNextStage("None");
		// Switching to None takes effect at once and runs the exit of Enter without waiting for
		// Update.
		Assert.Equal("None", performer.GetCurStage());
		performer.SetNextStage("Sit");
		// Clear drops the queued Sit, so the following Update enters nothing.
		performer.Clear();
		performer.Update();
		Assert.Equal("None", performer.GetCurStage());
		// TickTime counts Time.deltaTime of the last frame (0.05 s) and starts again at each entry.
		Assert.Equal(new[] { "enter Enter after None at 0", "update Enter 0.05", "exit Enter",
			"enter Sit after Enter at 0", "exit Sit", "enter Enter after Sit at 0", "exit Enter" }, log);
	}
}
