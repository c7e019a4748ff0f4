/*
 * Shows one challenge in the panel grid, with its number, lock, star marker and thumbnail tint set
 * by whether the challenge is unlocked. Init caches child objects by name and must run before
 * AssignChallenge. AssignChallenge reactivates a hidden tile, sets the displayed number and calls
 * UpdateTile. Selection is forwarded to MenuGameManager only for unlocked challenges.
 */
using UnityEngine;

public class ChallengeTile : MonoBehaviour {
	public enum State {
		Normal,
		Zoomed,
		Faded
	}

	public Challenge challenge;

	public UILabel number;
	public UISprite tile;
	
	private const string ZOOM_SELECTED_ANIM_SCALE = "zoom selected scale";
	private const string ZOOM_SELECTED_ANIM_POS = "zoom selected transalate";
	private const string FADE_SELECTED_ANIM = "fade selected";

	public string missionId {
		get {
			return this.challenge.data.id;
		}
	}

	private GameObject[] starsScore;
	private GameObject goLock;
	private GameObject goStar;
	private Transform goStars;
	private Transform goDetails;

	public float animTime = 0.5f;

	private UISprite thumb;

	public static Color colorLocked = new Color(1f, 0.6039216f, 0.6039216f, 1f);
	public static Color colorUnlocked = UnityEngine.Color.white;

	void Awake() {
	}

	void Start() {
	}



	/// <summary>
	/// Expects children details/stars/1star, 2star, 3star, details/lock and thumb; Find returns
	/// null for a missing child, so the .gameObject or GetComponent access after it throws.
	/// </summary>
	public void Init() {
		this.goDetails = this.transform.Find("details");
		this.goStars = this.goDetails.Find("stars");
		this.starsScore = new GameObject[3];
		this.starsScore[0] = this.goStars.Find("1star").gameObject;
		this.starsScore[1] = this.goStars.Find("2star").gameObject;
		this.starsScore[2] = this.goStars.Find("3star").gameObject;

		this.goLock = this.goDetails.Find("lock").gameObject;

		this.thumb = this.transform.Find("thumb").GetComponent<UISprite>();
	}

	public void AssignChallenge(Challenge challenge, int challengeNumber) {
		this.challenge = challenge;

		if (!this.gameObject.active) {
			this.gameObject.SetActiveRecursively(true);
		}

		this.number.text = challengeNumber.ToString();
		this.UpdateTile();
	}

	public void UpdateTile() {
		if (this.challenge.IsUnlocked()) {
			this.goLock.active = false;

			this.tile.color = UnityEngine.Color.white;

			// All stars are hidden first; when any star was earned, the container and only the
			// first star object are switched back on, whatever the count.
			this.goStars.gameObject.SetActiveRecursively(false);

			// this assumes we will always have at least one star if a mission has been accomplished
			if (this.challenge.mpd.starsEarned > 0) {
				this.goStars.gameObject.active = true;
				this.starsScore[0].active = true;
			}
			this.number.gameObject.active = true;

			this.thumb.color = ChallengeTile.colorUnlocked;
		} else {
			// Locked tiles show the lock with its children, hide stars and number, and tint the
			// thumbnail with colorLocked.
			this.goLock.gameObject.SetActiveRecursively(true);
			
			this.goStars.gameObject.SetActiveRecursively(false);
			this.number.gameObject.active = false;
			
			this.thumb.color = ChallengeTile.colorLocked;
		}
	}

	/// <summary>
	/// Grey sprite for locked challenges, white for unlocked; lock, stars and number are left
	/// untouched.
	/// </summary>
	public void UpdateLockStatusInZoomMode() {
		if (this.challenge.IsUnlocked()) {
			this.tile.color = UnityEngine.Color.white;
		} else {
			this.tile.color = UnityEngine.Color.gray;
		}
	}

	public void OnTileSelected() {
		if (this.challenge.IsUnlocked()) {
			MenuGameManager.SelectMissionTile(this, this.challenge);
		}
	}	
}
