/*
 * Drives app startup as a chain of steps. Each step ends by calling StepCompleted, which picks the
 * next step and runs it through ContinueInitialization. The run order is DataInit,
 * CreateAudioManager, DownloadData, CreatePersistentManagers, LoadMenu; the switch in
 * StepCompleted fixes this order, not the enum values. Everything created is attached to one
 * object kept across scene loads. When started outside the Loading scene, the chain runs
 * synchronously, skips the download and does not load the menu.
 */
using UnityEngine;
using System.Collections;

public class InitializationManager : MonoBehaviour {
	private const string PERSISTENT_NAME = "persistent objects";

	public static InitializationManager ins = null;
	
	public enum InitSteps {
		PersistentObjectCreated = 0,
		DataInit,
		DownloadData,
		CreateAudioManager,
		CreatePersistentManagers,
		LoadMenu
	}

	private InitSteps nextStep = InitSteps.PersistentObjectCreated;

	public UILabel labelMessage = null;

	public static string message;

	private GameObject persObject;

	public GameObject prefabObjectPool;
	public GameObject prefabLoadingScreen;
	public GameObject adControllerPrefab;
	public GameObject prefabStoreController;

	/// <summary>
	/// True when the first Awake happened in a scene other than Loading; selects the synchronous
	/// path.
	/// </summary>
	private bool notOnLoading;

	void Awake() {
		ins = this;

		// An existing persistent object means startup already ran, so this instance only hides the
		// loading screen, though ins still points at it.
		persObject = GameObject.Find(PERSISTENT_NAME);
		if (persObject == null) {
			if (Application.loadedLevelName != "Loading") {
				Debug.Log("We were not called from the Loading scene apparently");
				notOnLoading = true;
			}

			persObject = new GameObject(PERSISTENT_NAME);
			DontDestroyOnLoad(persObject);

			SetInitMessage("Loading...");

			MessageCentral.Init();

			if (notOnLoading) {
				StartInit();
			} else {
				// From the Loading scene the start is delayed by 0.1 s via Invoke, which finds the
				// method by name, so renaming StartInit breaks it.
				Invoke ("StartInit", 0.1f);
			}
		} else {
			LoadingScreen.Hide();
		}
	}

	public void SetInitMessage(string message) {
		// Does nothing without a label or while its text is null.
		if (labelMessage == null || labelMessage.text == null) {
			return;
		}

		if (AppSettings.TESTING) {
			Log.init("Loading message: " + message);
		}

		// In testing builds the label gets the real message.
		if (AppSettings.TESTING) {
			labelMessage.text = message;
		} else {
			// Release builds ignore the passed message and show a random entry at most once per
			// FUNNY_MESSAGE_TIMER seconds of real time. lastFunnyMessage starts at 0, so a call at
			// 1.5 s shows nothing, and a call at 2.5 s shows an entry and blocks new ones until
			// 4.5 s.
			if (Time.realtimeSinceStartup - lastFunnyMessage > FUNNY_MESSAGE_TIMER) {
				lastFunnyMessage = Time.realtimeSinceStartup;
				// Integer Random.Range excludes the upper bound, so any of the 21 entries can be
				// picked.
				labelMessage.text = funnyMessages[Random.Range (0, funnyMessages.Length)];
			}
		}
	}

	private float FUNNY_MESSAGE_TIMER = 2;
	private float lastFunnyMessage;
	private string[] funnyMessages = new string[21] {"Warming up the pixels",
													 "Putting new wheels on the cars",
													 "Waking up the Guardian Angel",
													 "Dragging the Devil's Advocate home",
													 "Fixing up the cars you bashed last time",
													 "Painting the cars",
													 "Getting chickens off the road",
													 "Cooling the Ice Cream Truck",
													 "Fueling the cars",
													 "Looking for misplaced T.N.T.",
													 "Filling pot-holes in the road",
													 "Charging the fluxacitors-thingie",
													"Loading the surf board in the car",
													"Reading the insurance contract",
													"Looking for the Angel's cloud",
													"Tuning the engines",
													"Testing the car horns",
													"Getting the fireworks ready",
													"Searching the couch for coins",
													"Doing a little double-tap dance",
													"Parking the cars in the garage"
	};

	/// <summary>
	/// A step with no case, such as LoadMenu, leaves nextStep unchanged and runs
	/// ContinueInitialization on it again.
	/// </summary>
	public void StepCompleted(InitSteps stepCompleted) {
		switch (stepCompleted) {
			case InitSteps.PersistentObjectCreated: {
				nextStep = InitSteps.DataInit;
				break;
			}
			case InitSteps.DataInit: {
				nextStep = InitSteps.CreateAudioManager;
				break;
			}
			case InitSteps.CreateAudioManager: {
				nextStep = InitSteps.DownloadData;
				break;
			}
			case InitSteps.DownloadData: {
				nextStep = InitSteps.CreatePersistentManagers;
				break;
			}
			case InitSteps.CreatePersistentManagers: {
				nextStep = InitSteps.LoadMenu;
				break;
			}
			
		}
		
		// On the synchronous path each step calls back in here, so the whole chain runs nested on
		// one call stack.
		ContinueInitialization();
	}

	private void StartInit() {
		StepCompleted(InitSteps.PersistentObjectCreated);
	}
	
	private void ContinueInitialization() {
		if (AppSettings.TESTING) {
			Debug.Log("Initialization step: " + nextStep.ToString());
		}
		
		switch (nextStep) {
			case InitSteps.DataInit: {
				SetInitMessage("Loading Data");

				// DataInitializer.Run reports DataInit itself, which continues the chain from
				// inside this call.
				DataInitializer dataInit = persObject.AddComponent<DataInitializer>();
				dataInit.Run();
				break;
			}
			case InitSteps.CreateAudioManager: {
				if (notOnLoading) {
					RunAudioInit();
				} else {
					SetInitMessage("Loading Music");
					
					StartCoroutine(RunAudioInit_Coroutine());
				}

				break;
			}
			case InitSteps.DownloadData: {
				// The ServerDataManager is added on both paths; outside Loading the step is
				// reported done at once without downloading.
				ServerDataManager downloadData = persObject.AddComponent<ServerDataManager>();
				if (notOnLoading) {
					StepCompleted(InitSteps.DownloadData);
				} else {
					Debug.Log("Persistent Object: ServerDataManager");
					
					SetInitMessage("Downloading new data");
					// Nothing here reports DownloadData on this branch; the chain waits until that
					// step is reported.
					StartCoroutine(downloadData.UpdateGameData(true));
				}
				break;
			}
			case InitSteps.CreatePersistentManagers: {
				if (notOnLoading) {
					LoadManagers();
				} else {
					SetInitMessage("Loading managers");
					StartCoroutine(LoadManagers_Coroutine());
				}
				break;
			}
			case InitSteps.LoadMenu: {
				// Only the Loading-scene path leaves for the menu; the synchronous path ends here
				// in the current scene.
				if (!notOnLoading) {
					SetInitMessage("Loading menu");
					// The interstitial is requested only when launch ads are enabled and at least
					// one challenge is completed, before the async load of Menu2 starts.
					if (Globals.Data.showLaunchAds && ChallengeMaster.CountCompleted() > 0) {
						AdController.ShowInterstitial(null, 1f);
					}
					Application.LoadLevelAsync("Menu2");
				}
				break;
			}
		}
	}

	IEnumerator ShowAd() {
		yield return new WaitForSeconds(1f);
		if (Globals.Data.showLaunchAds && ChallengeMaster.CountCompleted() > 0) {
			AdController.ShowInterstitial(null, 0f);
		}
	}

	IEnumerator RunAudioInit_Coroutine() {
		// Waits one frame so the "Loading Music" label can be drawn before the prefab is loaded.
		yield return null;
		RunAudioInit();
	}

	void RunAudioInit() {
		Debug.Log("Persistent Object: Music");
		GameObject music = (GameObject)GameObject.Instantiate(Resources.Load("music"));
		music.transform.parent = persObject.transform;
		
		if (AppSettings.TESTING) {
			SetInitMessage("Audio Loaded");
		}
		
		StepCompleted(InitSteps.CreateAudioManager);
	}

	/// <summary>
	/// Creates the same managers as LoadManagers in the same order, with a frame yield and 0.1 s
	/// waits between them so the loading label can update.
	/// </summary>
	IEnumerator LoadManagers_Coroutine() {
		Debug.Log("Persistent Object: AdController");
		SetInitMessage("Ad Controller");
		yield return null;
		AdController.version = "0.8.2";
		GameObject adCon = (GameObject)GameObject.Instantiate(adControllerPrefab);
		adCon.transform.parent = persObject.transform;
	
		yield return new WaitForSeconds(0.1f);
		SetInitMessage("Analytics Manager");
		yield return null;
		Debug.Log ("Persistent Object: Analytics Manager");
		persObject.AddComponent(typeof(AnalyticsComponent));

		yield return new WaitForSeconds(0.1f);
		SetInitMessage("Store Controller");
		yield return null;
		Debug.Log("Persistent object: Store Controller");
		GameObject storeCon = (GameObject)GameObject.Instantiate(prefabStoreController);
		storeCon.transform.parent = persObject.transform;

		yield return new WaitForSeconds(0.1f);
		Debug.Log("Persistent Object: ObjectPool");
		yield return null;
		SetInitMessage("Object Pool");
		GameObject objectPool = (GameObject)GameObject.Instantiate(prefabObjectPool);
		objectPool.transform.parent = persObject.transform;

		yield return new WaitForSeconds(0.1f);
		SetInitMessage("Loading Screen");
		yield return null;
		GameObject loadingScreen = (GameObject)GameObject.Instantiate(prefabLoadingScreen);
		loadingScreen.transform.parent = persObject.transform;
		LoadingScreen.Hide();

		yield return new WaitForSeconds(0.1f);
		if (AppSettings.TESTING) {
			SetInitMessage("Persistent Manager Loaded");
		}
		StepCompleted(InitSteps.CreatePersistentManagers);
	}

	/// <summary>
	/// Synchronous version used outside the Loading scene; it ends by reporting
	/// CreatePersistentManagers, which moves the chain to LoadMenu.
	/// </summary>
	public void LoadManagers() {
		Debug.Log("Persistent Object: AdController");
		AdController.version = "0.8.2";
		GameObject adCon = (GameObject)GameObject.Instantiate(adControllerPrefab);
		adCon.transform.parent = persObject.transform;
		
		Debug.Log("Persistent Object: Analytics Manager");
		persObject.AddComponent(typeof(AnalyticsComponent));

		Debug.Log("Persistent object: Store Controller");
		GameObject storeCon = (GameObject)GameObject.Instantiate(prefabStoreController);
		storeCon.transform.parent = persObject.transform;

		Debug.Log("Persistent Object: ObjectPool");
		GameObject objectPool = (GameObject)GameObject.Instantiate(prefabObjectPool);
		objectPool.transform.parent = persObject.transform;

		GameObject loadingScreen = (GameObject)GameObject.Instantiate(prefabLoadingScreen);
		loadingScreen.transform.parent = persObject.transform;
		LoadingScreen.Hide();

		if (AppSettings.TESTING) {
			SetInitMessage("Persistent Manager Loaded");
		}
		StepCompleted(InitSteps.CreatePersistentManagers);
	}
}
