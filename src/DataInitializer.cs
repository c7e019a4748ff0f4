/*
 * Loads all game data once per process, then reports the DataInit step to InitializationManager.
 * The static flag skips loading on later Run calls, but the step is still reported each time. When
 * the bundled data version is newer than the saved one, every data master gets forceUpdate and the
 * saved version is raised only after all of them finish.
 */
using UnityEngine;

public class DataInitializer : MonoBehaviour {

	private static bool initialized;

	public void Run() {
		if (!initialized) {
			if (AppSettings.TESTING) {
				Debug.Log("Data initialization");
			}

			Screen.fullScreen = true;

			PlayerData.i.Init();

			bool forceUpdate = false;

			if (InitialData.dataVersion > PlayerData.i.dataVersion) {
				Debug.Log ("The data on file " + InitialData.dataVersion + " is more recent that the saved version " + 
				           PlayerData.i.dataVersion + ". Force an update");
				                                                            forceUpdate = true;
			}

			ChallengeMaster.Init(forceUpdate);
			GameSetup.Init();
			ItemMaster.Init(forceUpdate);
			StoreItemMaster.Init(forceUpdate);
			IAPItemMaster.Init(forceUpdate);
			PowerData.Init (forceUpdate);
			CarDataMaster.Init(forceUpdate);

			Globals.Init (forceUpdate);

			if (forceUpdate) {
				PlayerData.i.dataVersion = InitialData.dataVersion;
			}

			initialized = true;
		}

		InitializationManager.ins.StepCompleted(InitializationManager.InitSteps.DataInit);
	}

	void OnApplicationQuit() {
		PlayerData.i.Save();
	}
}
