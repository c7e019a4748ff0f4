using System.Threading;
using UnityEngine;
using Xunit;

// The start-up chain through the player's own scene builders, with no data server listening.
public class StartupTests : GameTest
{
	[Fact]
	public void StartUpEndsOnTheMenu()
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);
		Assert.NotNull(GameObject.Find("persistent objects/music(Clone)"));
		Assert.True(ObjectPool.instance != null && GameStore_Controller.ins != null && GoogleStore_Controller.ins != null);
	}
}
