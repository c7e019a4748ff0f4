// Stands in for the RevMob Unity SDK: a fullscreen ad is always received, shown and closed, reported by message to the listener object named at Start.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string revMobAdType);
	void InstallDidFail(string revMobAdType);
}

public class RevMob
{
	string gameObjectName;

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		Console.WriteLine("[RevMob] started app " + appIds["Android"]);
		return new RevMob { gameObjectName = gameObjectName };
	}

	public void ShowFullscreen(string placementId)
	{
		Console.WriteLine("[RevMob] fullscreen ad shown (placement " + placementId + ")");
		Host.Post(() => {
			GameObject listener = GameObject.Find(gameObjectName);
			if (listener == null)
				return;
			listener.SendMessage("AdDidReceive", "Fullscreen", SendMessageOptions.DontRequireReceiver);
			listener.SendMessage("AdDisplayed", "Fullscreen", SendMessageOptions.DontRequireReceiver);
			Console.WriteLine("[RevMob] fullscreen ad closed");
			listener.SendMessage("UserClosedTheAd", "Fullscreen", SendMessageOptions.DontRequireReceiver);
		});
	}
}
