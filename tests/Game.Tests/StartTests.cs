using UnityEngine;
using Xunit;

// Start-up's first job: the road networks that Preloader builds in "Loading".
public class StartTests : GameTest
{
	[Fact]
	public void PreloaderBuildsEveryMapWithStartingRoadsForCars()
	{
		LevelData.roads = new RoadSegmentCollection[LevelData.NB_LEVELS];
		Scenes.Start(dataPath);
		for (int i = 0; i < LevelData.NB_LEVELS; i++)
		{
			RoadSegmentCollection roads = LevelData.roads[i];
			Assert.True(roads != null && roads.initialized, LevelData.LevelNames[i]);
			Assert.Contains(roads.startingSegments, s => s.isVehicleAllowed(CarFlags.Size_Car));
			Assert.NotNull(roads.findRandomStartingForType(CarFlags.Size_Car));
		}
	}

	[Fact]
	public void EditorCoordinatesBecomeWorldUnitsOnTheScreen()
	{
		// The editor's bottom-left corner to its top-right one: the screen's diagonal, 7.68 units high.
		RoadSegment s = LinearRoadSegment.convertToWorld(1024, 768, 0, 768, 1024, 0, 10, 0, new int[] { }, 2, 0, 1);
		Assert.Equal(new Vector3(-5.12f, -3.84f, -2f), s.start);
		Assert.Equal(new Vector3(5.12f, 3.84f, -2f), s.end);
		Assert.Equal(12.8f, s.Length(), 3);
		// Mask 1 is the level data's small-car size.
		Assert.True(s.isVehicleAllowed(CarFlags.Size_Car));
		Assert.False(s.isVehicleAllowed(CarFlags.Size_Bus));
	}
}
