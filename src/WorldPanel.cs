using UnityEngine;
using System.Collections.Generic;

public class WorldPanel : MonoBehaviour {

    /// <summary>
    /// Static, so every panel created adds itself and stays listed for the life of the domain.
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
        // Runs only after Start has filled worldChallenges; an earlier call throws on null.
        foreach (Challenge chal in worldChallenges)
        {
            if (chal.mpd.bestScore >= chal.data.goals[0])
                beatCount++;
        }

        labelCompletion.text = beatCount+"/"+worldChallenges.Count;
    }
}
