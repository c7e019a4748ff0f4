/*
 * Plays the game's sounds through static methods, all of which go through the ins instance set in
 * Awake. Start begins background music and builds a pool of MAX_SOURCES audio sources plus a
 * dedicated coin source. Looping or random-pitch clips take an idle pooled source, other clips are
 * fired as one-shots at the camera, and the player's music and sound settings gate playback.
 */
using UnityEngine;

public class SolvaRaAudioManager : MonoBehaviour {
	public static SolvaRaAudioManager ins;

	public AudioSource backgroundMusic;
	public AudioSource gameOverMusic;
	public AudioSource cityAmbiance;

	public AudioClip[] crashSounds;

	public AudioClip brakes;
	public AudioClip squeal;
	public AudioClip increaseCounter;
	public AudioClip explosion;
	public AudioClip startSound;
	public AudioClip bestScoreBeatenSound;
	public AudioClip buttonSound;
	public AudioClip crashCounterSound;
	public AudioClip ufoFlying;
	public AudioClip teleport;

	public AudioClip timeExtension;

	public AudioClip badSelection;

	public AudioClip bulldozer;
	public AudioClip police;
	public AudioClip iceCreamTruck;
	public AudioClip rickshawStep;
	public AudioClip batmobileAccelerate;
	public AudioClip lawnMowerEngine;
	public AudioClip weinerBounce;
	public AudioClip bankTruckTap;
	public AudioClip bonus;
	public AudioClip angelicSave;

	public AudioClip angelSong;
	public AudioClip devilSong;

	public AudioClip crashTimerBeep;
	public AudioClip crashTimerBuzz;


	public AudioClip nearMiss;
	public AudioClip coinPickup;

	public AudioSource[] sources;

	public AudioSource coin;

	public bool[] changePitchOnLoop;

	private const int MAX_SOURCES = 5;

	void Awake() {
		SolvaRaAudioManager.ins = this;
	}

	void Start() {
		PlayBackgroundMusic();

		// The pool exists only after Start, so Play with looping or randomPitch, and Stop, need
		// Start to have run; StopAll checks for this.
		sources = new AudioSource[MAX_SOURCES];
		changePitchOnLoop = new bool[MAX_SOURCES];
		for (int i = 0; i < MAX_SOURCES; ++i) {
			sources[i] = gameObject.AddComponent<AudioSource>();
			sources[i].playOnAwake = false;
		}

		coin = gameObject.AddComponent<AudioSource>();
		coin.playOnAwake = false;
		coin.volume = 0.5f;
		coin.clip = coinPickup;
	}

	public static void PlayRandomCrash() {
		Play(ins.crashSounds[Random.Range(0, ins.crashSounds.Length)]);
	}

	public static void PlaySqueal() {
		Play(ins.squeal);
	}

	public static void PlayBrakes() {
		Play(ins.brakes);
	}

	public static void PlayExplosion_() {
		Play(ins.explosion);
	}

	public static void PlayStartEffect() {
		Play(ins.startSound);
	}

	public static void PlayCrashCounter() {
		Play(ins.crashCounterSound);
	}

	public static void PlayIncreaseCounter() {
		Play(ins.increaseCounter);
	}

	public static void PlayBestScroreBeaten() {
		Play(ins.bestScoreBeatenSound);
	}

	public static void PlayCoinRegister() {
		Play(ins.bankTruckTap);
	}

	public static void PlayButton() {
		Play(ins.buttonSound);
	}

	public static void PlayBulldozer() {
		Play(ins.bulldozer);	
	}

	public static void PlayUFOFlying() {
		Play(ins.ufoFlying);
	}

	public static void PlayTimeExtension() {
		Play(ins.timeExtension);
	}

	public static void PlayTeleport() {
		Play(ins.teleport);
	}

	public static void PlayBadSelected() {
		Play(ins.badSelection);
	}


	public static void PlayBackgroundMusic() {
		if (PlayerData.i.musicActive) {
			ins.backgroundMusic.Play();
		}
	}

	public static void PlayBackgroundGameOverMusic() {
		// Background music is always stopped; game-over music starts only when music is enabled.
		ins.backgroundMusic.Stop();
		if (PlayerData.i.musicActive) {
			ins.gameOverMusic.Play();
		}
	}

	/// <summary>
	/// Returns early when sound effects are off or clip is null. Non-looping fixed-pitch clips use
	/// PlayClipAtPoint, which creates a temporary source at the camera position, so any number can
	/// overlap.
	/// </summary>
	public static void Play(AudioClip clip, float volume = 1, bool looping = false, bool randomPitch = false, bool changePitchOnEachLoop = false) {
		if (!PlayerData.i.sfxActive) {
			return;
		}

		if (clip == null) {
			return;
		}

		// Looping or random-pitch clips use the first idle pooled source; when all five are
		// playing, the clip is silently dropped.
		if (looping || randomPitch) {
			for (int i = 0; i < MAX_SOURCES; ++i) {
				AudioSource source = ins.sources[i];
				if (!source.isPlaying) {
					source.clip = clip;
					source.loop = looping;
					source.pitch = (randomPitch) ? Random.Range(0.9f, 1.1f) : 1;
					// Volume gets a ±5% jitter: 0.8 becomes a value between 0.76 and 0.84.
					source.volume = volume * Random.Range(0.95f, 1.05f);
					ins.changePitchOnLoop[i] = changePitchOnEachLoop;
					source.transform.position = Camera.main.transform.position;
					source.Play();
					break;
				}
			}
		} else {
			
			// sound effects I want just played at the most once 
			AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
		}
	}

	public static void PlayCoinSound() {
		if (!PlayerData.i.sfxActive) {
			return;
		}

		// A dedicated source keeps rapid coin pickups out of the pool; each Play restarts the clip
		// with a pitch between 0.98 and 1.02.
		ins.coin.volume = 0.5f;
		ins.coin.pitch = Random.Range (0.98f, 1.02f);
		ins.coin.Play();
	}

	/// <summary>
	/// Stops every pooled source holding this clip and clears its pitch flag; one-shots and music
	/// are unaffected.
	/// </summary>
	public static void Stop(AudioClip clip) {
		for (int i = 0; i < MAX_SOURCES; ++i) {
			AudioSource source = ins.sources[i];
			if (source.clip == clip) {
				source.Stop();
				ins.changePitchOnLoop[i] = false;
			}
		}
	}

	public static void StopAll() {
		// Returns quietly before Awake, or before Start has built the pool.
		if (ins == null || ins.sources == null || ins.sources.Length < MAX_SOURCES) {
			return;
		}

		for (int i = 0; i < MAX_SOURCES; ++i) {
			AudioSource source = ins.sources[i];
			
			if (source != null) {
				source.Stop();
			}
		}
	}

	private static float lastExplosion;
	public static void PlayExplosion() {
		float curTime = Time.realtimeSinceStartup;
		// Throttles explosions to one per 0.2 s of real time at volume 0.8: with the last at 3.0
		// s, a call at 3.1 s is skipped and one at 3.25 s plays.
		if (curTime - lastExplosion > 0.2f) {
			Play(ins.explosion, 0.8f);
			lastExplosion = curTime;
		}
		
	}
}
