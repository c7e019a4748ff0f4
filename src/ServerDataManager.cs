using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads the game data from the data server (AppSettings.dataServerURL + "gamedata.json") and
/// hands each part to its master. The file is one JSON object:
///   {"version": 2, "challenges": [...], "items": [...], "storeItems": [...], "iapItems": [...],
///    "cars": [...], "globals": [...]}
/// "version" is compared with Globals.Data.serverDataVersion; each part is optional and is an array
/// of the rows that its master's UpdateFromJSON reads, as in InitialData, applied in
/// DataInitializer's order: challenges for ChallengeMaster, items for ItemMaster, storeItems for
/// StoreItemMaster, iapItems for IAPItemMaster, cars for CarDataMaster and globals ({name, value})
/// for Globals.
/// </summary>
public class ServerDataManager : MonoBehaviour {
	public const string FILE_NAME = "gamedata.json";

	static ServerDataManager ins;

	void Awake() {
		ins = this;
	}

	/// <summary>
	/// Start-up step: applies the data when the server's is newer (or when forced), then always
	/// completes the DownloadData step, also when the server can't be reached.
	/// </summary>
	public IEnumerator UpdateGameData(bool force) {
		yield return StartCoroutine(Download(force));
		InitializationManager.ins.StepCompleted(InitializationManager.InitSteps.DownloadData);
	}

	/// <summary>
	/// The same download, on demand.
	/// </summary>
	public static void GetGameData() {
		if (ins != null)
			ins.StartCoroutine(ins.Download(true));
	}

	IEnumerator Download(bool force) {
		bool done = false;
		HTTP.Request request = new HTTP.Request("GET", AppSettings.dataServerURL + FILE_NAME);
		request.Send(r => { done = true; });
		while (!done)
			yield return null;

		if (request.exception != null || request.response == null || request.response.status != 200) {
			Debug.Log("Game data server can't be reached: " + (request.exception != null ? request.exception.Message : request.response.status.ToString()));
			yield break;
		}
		Hashtable data = JSON.JsonDecode(request.response.Text) as Hashtable;
		if (data == null) {
			Debug.LogWarning("Game data from the server is not a JSON object");
			yield break;
		}
		int version = Convert.ToInt32(data["version"]);
		if (!force && version <= Globals.Data.serverDataVersion) {
			Debug.Log("Game data is up to date: " + version);
			yield break;
		}
		try {
			Apply(data);
			Globals.Data.serverDataVersion = version;
			PlayerData.i.Save();
			Debug.Log("Game data updated to version " + version);
		} catch (Exception e) {
			Debug.LogError("Game data from the server could not be applied: " + e.Message);
		}
	}

	static void Apply(Hashtable data) {
		if (data.ContainsKey("challenges"))
			ChallengeMaster.UpdateFromJSON((ArrayList)data["challenges"]);
		if (data.ContainsKey("items"))
			ItemMaster.UpdateFromJSON((ArrayList)data["items"]);
		if (data.ContainsKey("storeItems"))
			StoreItemMaster.UpdateFromJSON((ArrayList)data["storeItems"]);
		if (data.ContainsKey("iapItems"))
			IAPItemMaster.UpdateFromJSON(JSON.JsonEncode(data["iapItems"]));
		if (data.ContainsKey("cars"))
			CarDataMaster.UpdateFromJSON((ArrayList)data["cars"]);
		if (data.ContainsKey("globals"))
			Globals.UpdateFromJSON((ArrayList)data["globals"]);
	}
}
