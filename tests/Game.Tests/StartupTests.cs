using System.Threading;
using UnityEngine;
using Xunit;

// The start-up chain through the player's own scene builders, with no data server listening.
public class StartupTests : GameTest
{
	[Fact]
	public void StartUpEndsOnTheMenuWithTheMastersFilled()
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);
		Assert.Equal(28, ChallengeMaster.allChallenges.Count);
		Assert.NotNull(ChallengeMaster.GetChallengeById("b10"));
		Assert.NotNull(ItemMaster.GetItemById("double-tap"));
		Assert.Equal(CarType.Bus, CarDataMaster.GetCarData(CarType.Bus).type);
		Assert.NotNull(GameObject.Find("persistent objects/music(Clone)"));
		Assert.True(ObjectPool.instance != null && GameStore_Controller.ins != null && GoogleStore_Controller.ins != null);
	}
}
