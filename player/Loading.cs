// Scene "Loading": the start-up chain, with the persistent prefabs it creates and the "music" resource.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void Loading()
	{
		new GameObject("preloader").AddComponent<Preloader>();

		InitializationManager init = Build.Add<InitializationManager>("initialization manager");
		init.labelMessage = Build.Label("label message", init.gameObject, "Loading...");
		init.adControllerPrefab = AdControllerPrefab();
		init.prefabStoreController = StoreControllerPrefab();
		init.prefabObjectPool = Build.Prefab(Build.Obj("ObjectPool"));
		// Pooled also registers every map layer for Resources, so both the pool's list and the
		// layers exist once this line has run.
		init.prefabObjectPool.AddComponent<ObjectPool>().prefabs = Prefabs.Pooled();
		init.prefabLoadingScreen = LoadingScreenPrefab();
		// The result is not kept, because the audio manager is reached by its Resources name
		// "music", which Build.Prefab registers.
		MusicPrefab();
	}

	// The ad networks that have an SDK here (TapJoy has none: it would never report ready).
	static GameObject AdControllerPrefab()
	{
		GameObject go = Build.Prefab(Build.Obj("AdController"));
		go.AddComponent<AdController>();
		AdColonyControllerPlugin adColony = go.AddComponent<AdColonyControllerPlugin>();
		adColony.appId = "app-adcolony";
		adColony.zoneIds = new[] { "zone-video" };
		ChartboostController chartboost = go.AddComponent<ChartboostController>();
		chartboost.appId = "app-chartboost";
		chartboost.appSignature = "signature";
		go.AddComponent<FlurryAdControllerPlugin>();
		RevMobController revMob = go.AddComponent<RevMobController>();
		revMob.androidAppId = "app-revmob";
		revMob.placementId = "placement";
		return go;
	}

	static GameObject StoreControllerPrefab()
	{
		GameObject go = Build.Prefab(Build.Obj("StoreController"));
		GameStore_Controller store = go.AddComponent<GameStore_Controller>();
		// The store's storeController field is non-public, so it is set by reflection to the game
		// store on the same prefab; if that field is renamed, GetField returns null and this line
		// throws.
		typeof(GoogleStore_Controller).GetField("storeController", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(go.AddComponent<GoogleStore_Controller>(), store);
		return go;
	}

	static GameObject LoadingScreenPrefab()
	{
		GameObject go = Build.Prefab(Build.Obj("LoadingScreen"));
		TweenColor fader = Build.Add<UISprite>("fader", go).gameObject.AddComponent<TweenColor>();
		fader.from = new Color(0, 0, 0, 0);
		fader.to = Color.black;
		fader.duration = 0.3f;
		// Disabled so the fade from clear to black does not run until it is started.
		fader.enabled = false;
		go.AddComponent<LoadingScreen>().fader = fader;
		return go;
	}

	// Resources "music": the audio manager with its music sources and a clip in every clip field.
	static void MusicPrefab()
	{
		GameObject go = Build.Prefab(Build.Obj("music"));
		SolvaRaAudioManager audio = go.AddComponent<SolvaRaAudioManager>();
		audio.backgroundMusic = Source(go, "background music", 120, true);
		audio.gameOverMusic = Source(go, "game over music", 30, false);
		audio.cityAmbiance = Source(go, "city ambiance", 60, true);
		audio.crashSounds = new[] { Clip("crash1", 1), Clip("crash2", 1), Clip("crash3", 1) };
		// Every public field of type AudioClip gets a one-second clip named after the field; the
		// crashSounds array and the AudioSource fields are of other types, so they keep the values
		// set above.
		foreach (FieldInfo f in typeof(SolvaRaAudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Clip(f.Name, 1));
	}

	static AudioSource Source(GameObject parent, string name, float seconds, bool loop)
	{
		AudioSource s = Build.Add<AudioSource>(name, parent);
		s.clip = Clip(name, seconds);
		s.loop = loop;
		s.playOnAwake = false;
		return s;
	}

	static AudioClip Clip(string name, float seconds)
	{
		// This makes seconds times 44100 samples on one channel at 44100 Hz, neither 3D nor
		// streamed; for example, 120 seconds gives 5,292,000 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false);
	}
}
