/*
 * Runs level 6: a countdown after load starts the mission, DeadResult records each enemy's death
 * and whether it was a headshot, and Update turns those records into a single mission outcome
 * handed to processGame. processGame disables the player, fills the result labels and shows the
 * clear or fail panel, then sets the global missionend flag so the outcome is applied only once.
 * The pause and resume handlers freeze and restore time, audio, the helicopter, player input and
 * the hand hint. The remaining button handlers reset time and audio before loading another scene.
 */
using System.Collections;
using UnityEngine;

public class ManageLevel6 : MonoBehaviour
{
    private bool actionStarted;
    public GameObject upterror;
    public GameObject upterror1;
    public GameObject upterror2;
    public GameObject upterror3;
    /// <summary>
    /// Each enemy has a pair of flags: aliveState goes false on its first death report, and
    /// deadState records whether that report was a headshot. Update judges only when all four
    /// aliveState flags are false, and all four deadState flags must be true for success.
    /// </summary>
    private bool upterror_aliveState = true;
    private bool upterror_deadState;
    private bool upterror1_aliveState = true;
    private bool upterror1_deadState;
    private bool upterror3_aliveState = true;
    private bool upterror3_deadState;
    private bool upterror2_aliveState = true;
    private bool upterror2_deadState;
    /// <summary>
    /// Counts enemies whose death hasn't been recorded yet, starting from the four upterror slots;
    /// DeadResult decrements it once per slot. At 1 or below, meaning three dead, Update can raise
    /// actCameraflag.
    /// </summary>
    private int deadcount = 4;
    public GameObject helicopter;
    public GameObject levelClear;
    public GameObject levelFail;
    public GameObject player;
    public GUIText headshottext;
    public GameObject uiroot;
    /// <summary>
    /// Raised by Update while at most one enemy remains unrecorded and at least one enemy object
    /// still exists.
    /// </summary>
    public bool actCameraflag;
    private bool missionsuccess;
    public GameObject exhibitoncamera;
    public GameObject MissionBriefUI;
    public UILabel sincelevelload;
    public AudioSource enemybullet;
    public GameObject pausepanel;
    private bool pausestate;
    public GameObject actioncamera;
    public UILabel headshotcountLB;
    public UILabel bodyshotcountLB;
    public UILabel headshotcountLBfail;
    public UILabel bodyshotcountLBfail;
    /// <summary>
    /// Incremented by DeadResult for every accepted report, including repeat reports for an enemy
    /// already recorded, and copied to the clear or fail labels.
    /// </summary>
    private int headshotcount;
    private int bodyshotcount;
    public GameObject pausebutton;
    public UILabel missionsuccmessage;
    public UILabel missionfailmessage;
    public GameObject backmusic;
    public UISprite handpic;
    /// <summary>
    /// Remembers whether the hand hint was visible when the game was paused, so resume shows it
    /// again only in that case.
    /// </summary>
    private bool sshand;

    /// <summary>
    /// Reverses pausebuttonreleased: restores time and audio, the action camera, the helicopter,
    /// touch input, the gun and the pause button.
    /// </summary>
    public void resumebuttonreleased()
    {
        Time.timeScale = 1f;
        this.actioncamera.SetActive(true);
        this.pausepanel.SetActive(false);
        AudioListener.pause = false;
        this.helicopter.SetActive(true);
        this.player.GetComponent<TouchController>().enabled = true;
        this.player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
        this.pausebutton.SetActive(true);
        // Show the hand hint again only if pause found it visible, then clear the flag for the
        // next pause.
        if (this.sshand)
        {
            this.handpic.gameObject.SetActive(true);
        }
        this.sshand = false;
    }

    /// <summary>
    /// Update calls this on every unpaused frame while the countdown reads 0, i.e. from 9.0 to 10.0
    /// seconds after load, so each step must be safe to repeat. Helicopter health is reset to 100 on
    /// each of those frames.
    /// </summary>
    public void playbuttonrelease()
    {
        this.exhibitoncamera.SetActive(false);
        this.MissionBriefUI.SetActive(false);
        this.player.SetActive(true);
        this.pausebutton.SetActive(true);
        GlobalInfo.MainGameInfo.gamestarted = true;
        // Start left the listener muted during the briefing; the player's sound setting is applied
        // only now.
        if (!GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
        this.backmusic.SetActive(GlobalInfo.MainGameInfo.musicFlag);
        // Unity's object test is false for a destroyed object as well as for null, so a removed
        // helicopter is skipped.
        if (this.helicopter)
        {
            this.helicopter.GetComponent<FighterBehaviour>().health = 100f;
        }
    }

    private void Start()
    {
        // Resets the global mission flags; a missionend left true would stop both Update's end
        // check and processGame from acting. The listener stays muted until the countdown reaches
        // 0.
        GlobalInfo.MainGameInfo.heliDestroyed = false;
        AudioListener.volume = 0f;
        GlobalInfo.MainGameInfo.missionend = false;
    }

    /// <summary>
    /// Advances currentLevel and loads scene 2, the same scene the replay button loads; only the
    /// level counter differs.
    /// </summary>
    public void nextbuttonreleased()
    {
        GlobalInfo.MainGameInfo.currentLevel++;
        Application.LoadLevel(2);
        AudioListener.pause = false;
    }

    /// <summary>
    /// Freezes the game: timeScale 0 stops scaled time, which also holds the countdown in Update.
    /// The listener, helicopter, touch input, gun and pause button are switched off, and the UI
    /// root's camera is enabled while the action camera is off.
    /// </summary>
    public void pausebuttonreleased()
    {
        this.actioncamera.SetActive(false);
        this.pausepanel.SetActive(true);
        Time.timeScale = 0f;
        this.uiroot.GetComponentInChildren<Camera>().enabled = true;
        AudioListener.pause = true;
        this.helicopter.SetActive(false);
        this.player.GetComponent<TouchController>().enabled = false;
        this.player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
        this.pausebutton.SetActive(false);
        // Record the hint's visibility before hiding it; resumebuttonreleased reads sshand.
        if (this.handpic.gameObject && this.handpic.gameObject.activeSelf)
        {
            this.sshand = true;
        }
        this.handpic.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Whole seconds left before the start, truncated: at 3.7 s after load, (int)3.7 = 3 gives
        // 6. Past 10 s the value is negative and the label keeps its last text.
        int timeleft = 9 - (int) Time.timeSinceLevelLoad;
        if (timeleft >= 0)
        {
            this.sincelevelload.text = "Mission starts in " + timeleft + " seconds...";
            // The timeScale check keeps the start from firing while paused.
            if (timeleft == 0 && Time.timeScale > 0f)
            {
                this.playbuttonrelease();
            }
        }
        // Fires only after all four enemies have a recorded death, and only once, because
        // processGame sets missionend: all headshots means success, and any body shot means
        // failure.
        if (((!GlobalInfo.MainGameInfo.missionend && !this.upterror_aliveState) && (!this.upterror1_aliveState && !this.upterror2_aliveState)) && !this.upterror3_aliveState)
        {
            if ((this.upterror_deadState && this.upterror1_deadState) && (this.upterror2_deadState && this.upterror3_deadState))
            {
                this.processGame(GlobalInfo.MissionEndState.success_allEnemyheadshot);
            }
            else
            {
                this.processGame(GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot);
            }
        }
        // At three of four dead, the flag is raised as long as any enemy object still exists,
        // since a destroyed GameObject tests false. If all four are gone, the flag keeps its
        // previous value.
        if (this.deadcount <= 1)
        {
            if (this.upterror || this.upterror1 || this.upterror2 || this.upterror3)
            {
                this.actCameraflag = true;
            }
        }
        else
        {
            this.actCameraflag = false;
        }
    }

    private IEnumerator showuiroot()
    {
        // Reveals the UI root two seconds after the mission ends.
        yield return new WaitForSeconds(2f);
        this.uiroot.SetActive(true);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Applies one mission outcome: disables movement and touch input and hides the gun, then sets
    /// the labels and panels for that outcome. The missionend guard together with the final
    /// assignment makes any later call do nothing.
    /// </summary>
    private void processGame(GlobalInfo.MissionEndState endstate)
    {
        if (!GlobalInfo.MainGameInfo.missionend)
        {
            string message = string.Empty;
            this.player.GetComponent<FPSInputController>().enabled = false;
            this.player.GetComponent<TouchController>().enabled = false;
            this.player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
            switch (endstate)
            {
                // Removes the remaining enemies, silences enemy fire, writes the fail counts and
                // opens the fail panel at once.
                case GlobalInfo.MissionEndState.fail_hostagekillbyenemy:
                    if (this.upterror)
                    {
                        this.upterror.SetActive(false);
                    }
                    if (this.upterror1)
                    {
                        this.upterror1.SetActive(false);
                    }
                    if (this.upterror2)
                    {
                        this.upterror2.SetActive(false);
                    }
                    if (this.upterror3)
                    {
                        this.upterror3.SetActive(false);
                    }
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    this.headshotcountLBfail.text = this.headshotcount.ToString();
                    this.bodyshotcountLBfail.text = this.bodyshotcount.ToString();
                    message = "Helicopter has been destroyed.";
                    this.levelFail.SetActive(true);
                    break;

                // Same cleanup as the case above, but the fail panel opens 1.5 s later through
                // doActiveFail.
                case GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot:
                    if (this.upterror)
                    {
                        this.upterror.SetActive(false);
                    }
                    if (this.upterror1)
                    {
                        this.upterror1.SetActive(false);
                    }
                    if (this.upterror2)
                    {
                        this.upterror2.SetActive(false);
                    }
                    if (this.upterror3)
                    {
                        this.upterror3.SetActive(false);
                    }
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    this.headshotcountLBfail.text = this.headshotcount.ToString();
                    this.bodyshotcountLBfail.text = this.bodyshotcount.ToString();
                    message = "Head shots missed.";
                    base.Invoke("doActiveFail", 1.5f);
                    break;

                case GlobalInfo.MissionEndState.success_allEnemyheadshot:
                    this.missionsuccess = true;
                    // Raises the saved MaxLevel to at least 6 without lowering it: a stored 4
                    // becomes 6, and a stored 8 stays 8. maxLevelIndex then mirrors the saved
                    // value.
                    PlayerPrefs.SetInt("MaxLevel", Mathf.Max(PlayerPrefs.GetInt("MaxLevel"), 6));
                    GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"), 6);
                    this.headshotcountLB.text = this.headshotcount.ToString();
                    this.bodyshotcountLB.text = this.bodyshotcount.ToString();
                    this.helicopter.SetActive(false);
                    this.levelClear.SetActive(true);
                    message = "Excellent!\n Good job";
                    break;
            }
            // On success the fail panel is hidden in case it was already active.
            if (this.missionsuccess)
            {
                this.levelFail.SetActive(false);
            }
            base.StartCoroutine("showuiroot");
            if (this.enemybullet)
            {
                this.enemybullet.enabled = false;
            }
            this.pausebutton.SetActive(false);
            // Both message labels get the same text; whichever panel is active shows it.
            this.missionsuccmessage.text = message;
            this.missionfailmessage.text = message;
            // Set last, so every step above runs only once per mission.
            GlobalInfo.MainGameInfo.missionend = true;
        }
    }

    /// <summary>
    /// Latches actionStarted true; later calls change nothing.
    /// </summary>
    public void AIactionStart()
    {
        if (!this.actionStarted)
        {
            this.actionStarted = true;
        }
    }

    public void doActiveClear()
    {
        this.levelClear.SetActive(true);
    }

    /// <summary>
    /// Target of the delayed Invoke in processGame, which finds it by name, so the method name and
    /// that string must match.
    /// </summary>
    public void doActiveFail()
    {
        this.levelFail.SetActive(true);
    }

    /// <summary>
    /// Records one enemy death report. Reports that arrive after all four enemies are recorded are
    /// ignored. Before that, every report updates the headshot banner and a counter, even one with
    /// an unknown name or for an enemy already recorded.
    /// </summary>
    public void DeadResult(GlobalInfo.DeadEnemyResult res)
    {
        string name = res.name;
        bool shootstate = res.shootstate;
        if (!(!this.upterror_aliveState && !this.upterror1_aliveState && (!this.upterror2_aliveState && !this.upterror3_aliveState)))
        {
            if (shootstate)
            {
                this.headshottext.text = "Headshot!";
                this.headshottext.color = Color.red;
                this.headshotcount++;
            }
            else
            {
                this.headshottext.text = "Take headshot!";
                this.headshottext.color = Color.black;
                this.bodyshotcount++;
            }
            // Maps the reported name to its slot. Only the first report for a slot sets its
            // headshot flag and decrements deadcount; a null or unmatched name changes no slot.
            if (name != null)
            {
                if (name != "UPTerror")
                {
                    if (name == "UPTerror1")
                    {
                        if (this.upterror1_aliveState)
                        {
                            this.upterror1_deadState = shootstate;
                            this.upterror1_aliveState = false;
                            this.deadcount--;
                        }
                        return;
                    }
                    if (name == "UPTerror2")
                    {
                        if (this.upterror2_aliveState)
                        {
                            this.upterror2_deadState = shootstate;
                            this.upterror2_aliveState = false;
                            this.deadcount--;
                        }
                        return;
                    }
                    if (name != "UPTerror3")
                    {
                        return;
                    }
                    if (this.upterror3_aliveState)
                    {
                        this.upterror3_deadState = shootstate;
                        this.upterror3_aliveState = false;
                        this.deadcount--;
                    }
                    return;
                }
                if (this.upterror_aliveState)
                {
                    this.upterror_deadState = shootstate;
                    this.upterror_aliveState = false;
                    this.deadcount--;
                }
            }
        }
    }

    /// <summary>
    /// Restores time and audio that a pause may have left stopped, because timeScale persists
    /// across scene loads, then loads scene 1.
    /// </summary>
    public void homebuttonreleased()
    {
        AudioListener.pause = false;
        Time.timeScale = 1f;
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Same reset as the home button, then reloads scene 2 with currentLevel unchanged.
    /// </summary>
    public void replybuttonreleased()
    {
        AudioListener.pause = false;
        Time.timeScale = 1f;
        Application.LoadLevel(2);
    }
}
