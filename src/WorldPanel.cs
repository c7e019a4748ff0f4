using UnityEngine;
using System.Collections.Generic;

public class WorldPanel : MonoBehaviour {

    /// <summary>
    /// Static: every panel adds itself when it wakes and is removed when it is destroyed.
    /// </summary>
    static List<WorldPanel> worlds;

    public int id;

    public UILabel labelCompletion;

    List<Challenge> worldChallenges;

    static WorldPanel() {
        worlds = new List<WorldPanel>();
    }

    void Awake()
    {
        // Registered in Awake so UpdateWorlds reaches panels even before their own Start.
        worlds.Add(this);
    }

    void OnDestroy()
    {
        worlds.Remove(this);
    }

	// Use this for initialization
	void Start () {
        worldChallenges = ChallengeMaster.GetChallengesByWorld(id);
	}

    void OnWorldPlayButton()
    {
        MenuGameManager.i.OnWorldSelected(id);
    }


    public static void UpdateWorlds()
    {
        foreach (WorldPanel wp in worlds)
            wp.UpdatePanel();
    }

    private void UpdatePanel()
    {
        // A challenge counts as beaten once its best score reaches the first goal; it shows as,
        // say, "3/10".
        int beatCount = 0;
        // A call before Start fetches the world's challenges here.
        if (worldChallenges == null)
            worldChallenges = ChallengeMaster.GetChallengesByWorld(id);
        foreach (Challenge chal in worldChallenges)
        {
            if (chal.mpd.bestScore >= chal.data.goals[0])
                beatCount++;
        }

        labelCompletion.text = beatCount+"/"+worldChallenges.Count;
    }
}
