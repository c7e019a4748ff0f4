using UnityEngine;
using Xunit;

// The store ("RestArea") over the menu, opened as the menu's store button does: buying with coins,
// in-app purchases, and coins for a video or a rating.
public class StoreTests : GameTest
{
	void OpenStore(int cash)
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
		Host.Run(1f);
		PlayerData.i.AddCash(cash, false);
		Click("button store", 1);
	}

	[Fact]
	public void BuyingWithCoinsTakesThePriceAndAddsTheItem()
	{
		OpenStore(1500);
		Click("upgrade-devil-1", 1);
		Assert.Equal(500, PlayerData.i.currentCash);
		Assert.True(ItemMaster.GetItemById("upgrade-devil-1").pd.quantity > 0);
		Assert.Equal("2500", Label("upgrade-devil-1 price"));
	}

	[Fact]
	public void AnItemTooDearIsRefusedAndLeadsToTheIAPList()
	{
		OpenStore(999);
		Click("upgrade-devil-1", 1);
		Assert.Equal("You don't have enough coins. Do you want to get some more?", Label("dialog rest area/text"));
		Click("dialog rest area/button yes", 1);
		Assert.Equal(999, PlayerData.i.currentCash);
		Assert.Equal(0, ItemMaster.GetItemById("upgrade-devil-1").pd.quantity);
		Assert.NotNull(GameObject.Find("camera iap"));
		Assert.Null(GameObject.Find("camera store"));
	}

	[Fact]
	public void UnlockChallengeOpensTheNextLockedChallenge()
	{
		OpenStore(500);
		Assert.False(ChallengeMaster.GetChallengesByWorld(0)[1].IsUnlocked());
		Click("unlock-challenge-00", 1);
		Assert.True(ChallengeMaster.GetChallengesByWorld(0)[1].IsUnlocked());
		Assert.False(ChallengeMaster.GetChallengesByWorld(0)[2].IsUnlocked());
		Assert.Equal(0, PlayerData.i.currentCash);
	}

	[Fact]
	public void APaidInAppPurchaseGrantsItsCoinsAndRefreshesTheList()
	{
		OpenStore(0);
		GoogleIAB.TestPays = true;
		Click("store-iap", 1);
		Click("coins-small", 1);
		Assert.Equal("Purchase 'Pile of Coins' for $0.99", Label("dialog rest area/text"));
		// Cleared here, so only the list's refresh after the purchase can write it again.
		GameObject.Find("coins-small price").GetComponent<UILabel>().text = "";
		Click("dialog rest area/button yes", 1);
		Assert.Equal(5000, PlayerData.i.currentCash);
		Assert.StartsWith("Thanks!", Label("dialog rest area/text"));
		Assert.Equal("$0.99", Label("coins-small price"));
	}

	// The ad stand-in plays the video to its end; its coins come when the reward is dismissed. A
	// rating pays once.
	[Fact]
	public void AFinishedVideoAndTheFirstRatingPayTheirCoins()
	{
		OpenStore(0);
		Click("store-video", 1);
		Click("dialog rest area/button yes", 1);
		Click("dialog give-coins/button ok", 1);
		Assert.Equal(Globals.Data.coinsForVideo, PlayerData.i.currentCash);
		for (int i = 0; i < 2; i++)
		{
			Click("store-rate", 1);
			if (Shown("dialog rest area/button yes")) Click("dialog rest area/button yes", 1);
		}
		Assert.Equal(Globals.Data.coinsForVideo + Globals.Data.coinsForRating, PlayerData.i.currentCash);
	}
}
