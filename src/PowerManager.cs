/*
 * Runs the slow-motion power. PowerStop pauses car injection for stopTime seconds and starts an
 * on-screen countdown, and Update counts it down during normal, unpaused play, hiding the display
 * at zero. UseDoubleTapIfPossible takes one double tap from the player's stock when the game is in
 * normal play and the item is owned. AddBonus logs the bonus and plays the bonus sound, and OnBomb
 * creates an explosion at the given point.
 */
using UnityEngine;

public class PowerManager : MonoBehaviour {
    enum SlowMoState
    {
        NOT_IN_PLAY,
        IN_PLAY
    }

    static PowerManager ins;
    
    public GameObject flash;
    
    float timer;
    
    /// <summary>
    /// IN_PLAY from PowerStop until breakCheckTimer reaches zero in Update.
    /// </summary>
    private SlowMoState breakState = SlowMoState.NOT_IN_PLAY;
    private float breakCheckTimer;
    
    private bool stopPhase = false;
    private float stopTime;
    private float accelerateTime;
    
    private Item itemUfo;
    private Item itemBomb;
    
    private Item doubleTap;

    void Awake()
    {
        ins = this;
    }

    // Use this for initialization
    void Start()
    {
        // Slow motion lasts 5 seconds.
        stopTime = 5f;
        accelerateTime = 2f;

        DisplayTimer.Hide();
        // The int overload of Random.Range excludes its maximum, so this gives 10 to 39.
        timer = Random.Range(10, 40);
        flash.gameObject.active = false;
        doubleTap = ItemMaster.DOUBLE_TAP;
    }

    // Update is called once per frame
    void Update()
    {
        // Leave if game is paused...
        if (SceneGameManager.i.state != SceneGameManager.STATE_NORMAL_PLAY || SceneGameManager.simulationPaused)
            return;
            
        // The countdown only advances during normal, unpaused play, because the checks above
        // return first; a pause stretches the displayed time.
        if (breakState == SlowMoState.IN_PLAY)
        {
            breakCheckTimer -= Time.deltaTime;

            DisplayTimer.UpdateTime(TimeStrings.ToSeconds(breakCheckTimer));


            if (breakCheckTimer <= 0)
            {
                breakState = SlowMoState.NOT_IN_PLAY;
                DisplayTimer.Hide();
            }
        }
    }

    void AddBonus(BonusType modeBonus)
    {
        Debug.Log("Adding a bonus: " + modeBonus);
        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.bonus, 1.0f, false, false, false);
    }

    void OnBomb(Vector3 worldPos)
    {
        // The explosion is placed at z -10 whatever depth the caller passed.
        worldPos.z = -10;
        Explosion.CreateExplosion(worldPos, 1, 1, 1, 0);
    }

    public static void PowerStop()
    {
        ins.breakState = SlowMoState.IN_PLAY;
        // The countdown seconds and the injection pause use the same stopTime, so the display ends
        // when the pause does.
        SceneGameManager.i.PauseInjection(ins.stopTime);
        ins.stopPhase = true;
        ins.breakCheckTimer = ins.stopTime;
        DisplayTimer.Show(Local.s(Local.UI_PowerUp_SlowMo));
    }

    public static bool UseDoubleTapIfPossible()
    {
        // Only in Play
        if (SceneGameManager.i.state != SceneGameManager.STATE_NORMAL_PLAY)
            return false;

        // NOrmal case
        if (ins.doubleTap == null)
            return false;

        // Returns false without consuming anything unless the item is owned; otherwise one unit is
        // used and the caller may proceed.
        if (!ins.doubleTap.owned)
            return false;

        ins.doubleTap.pd.Remove(1);
        return true;
    }

}
