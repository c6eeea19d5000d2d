using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Saved data: an older library file is migrated step by step on Load; a missing step fails the load and keeps the
/// old file; a library not yet loaded refuses writes. Test data: a rider record in three versions.
/// </summary>
public class DataTests
{
	public class RiderV0 { public int cash; }
	public class RiderV1 { public int gold; }
	public class RiderV2 { public int gold; public int gems; }

	class V0ToV1 : DataLibraryMigration<RiderV0, RiderV1>
	{
		public override int MigrationFromVersion() { return 0; }
		public override RiderV1 ConvertData(RiderV0 old) { return new RiderV1 { gold = old.cash }; }
	}

	class V1ToV2 : DataLibraryMigration<RiderV1, RiderV2>
	{
		public override int MigrationFromVersion() { return 1; }
		public override RiderV2 ConvertData(RiderV1 old) { return new RiderV2 { gold = old.gold, gems = old.gold / 100 }; }
	}

	/// <summary>A library file written by the older game: version 0, one rider with 250 cash.</summary>
	static string OldFile()
	{
		EngineHost.DataPath = TestHost.DataFolder;
		string name = "Riders" + Guid.NewGuid().ToString("N");
		var old = new DataLibrary<RiderV0>(name, 0);
		Assert.True(old.Load());
		old["ann"] = new RiderV0 { cash = 250 };
		old.Save();
		return name;
	}

	[Fact]
	public void AnOlderFileIsMigratedThroughEachStepAndReadsBackInTheNewForm()
	{
		string name = OldFile();
		var library = new DataLibrary<RiderV2>(name, 2);
		library.AddMigration(new V1ToV2());
		library.AddMigration(new V0ToV1());
		Assert.True(library.Load());
		Assert.Equal(2, library.version);
		Assert.Equal(250, library["ann"].gold);
		Assert.Equal(2, library["ann"].gems);

		var reread = new DataLibrary<RiderV2>(name, 2);
		Assert.True(reread.Load());
		Assert.Equal(2, reread["ann"].gems);
	}

	[Fact]
	public void AMissingMigrationStepFailsTheLoadAndKeepsTheOldData()
	{
		string name = OldFile();
		var library = new DataLibrary<RiderV2>(name, 2);
		library.AddMigration(new V1ToV2());
		Assert.False(library.Load());

		var old = new DataLibrary<RiderV0>(name, 0);
		Assert.True(old.Load());
		Assert.Equal(250, old["ann"].cash);
	}

	[Fact]
	public void ALibraryNotYetLoadedRefusesWritesAndSavesNothing()
	{
		string name = OldFile();
		var library = new DataLibrary<RiderV0>(name, 0, true);
		library["bo"] = new RiderV0 { cash = 5 };
		library.Save();
		Assert.False(library.ContainsKey("bo"));

		// The file on disk is as it was: Save before Load did not write the empty library over it.
		var reread = new DataLibrary<RiderV0>(name, 0);
		Assert.True(reread.Load());
		Assert.Equal(new[] { "ann" }, reread.Keys);
		Assert.Equal(250, reread["ann"].cash);
		reread["bo"] = new RiderV0 { cash = 5 };
		Assert.Equal(5, reread["bo"].cash);
	}
}
