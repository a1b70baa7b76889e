/*
 * Runs the five-soldier level: a countdown after load starts the mission, DeadResult records each
 * soldier's death and whether it was a headshot, and Update turns the five records into a single
 * outcome passed to processGame. processGame disables the player, fills the result labels and
 * shows the clear or fail panel, then sets the global missionend flag so it acts only once. Pause
 * and resume freeze and restore time, audio, the fighter, input and the hand hint. The other
 * button handlers reset time and audio and load a scene.
 */
using System.Collections;
using UnityEngine;

public class ManageLevel7 : MonoBehaviour
{
    private bool actionStarted;
    public GameObject soldier;
    public GameObject soldier1;
    public GameObject soldier2;
    public GameObject soldier3;
    public GameObject soldier4;
    /// <summary>
    /// Per soldier, aliveState goes false on the first death report and deadState keeps whether
    /// that report was a headshot. Once all five aliveState flags are false, success needs all five
    /// deadState flags to be true.
    /// </summary>
    private bool soldier_aliveState = true;
    private bool soldier_deadState;
    private bool soldier1_aliveState = true;
    private bool soldier1_deadState;
    private bool soldier2_aliveState = true;
    private bool soldier2_deadState;
    private bool soldier3_aliveState = true;
    private bool soldier3_deadState;
    private bool soldier4_aliveState = true;
    private bool soldier4_deadState;
    /// <summary>
    /// Soldiers without a recorded death, starting at 5. At 1 or below, meaning four dead, Update
    /// raises actCameraflag.
    /// </summary>
    private int deadcount = 5;
    public GameObject fly;
    public AudioSource enemybullet;
    public GameObject levelClear;
    public GameObject levelFail;
    public GameObject player;
    public GUIText headshottext;
    public GameObject uiroot;
    public bool actCameraflag;
    private bool missionsuccess;
    public GameObject exhibitoncamera;
    public GameObject MissionBriefUI;
    public UILabel sincelevelload;
    public GameObject pausepanel;
    private bool pausestate;
    public GameObject actioncamera;
    public UILabel headshotcountLB;
    public UILabel bodyshotcountLB;
    public UILabel headshotcountLBfail;
    public UILabel bodyshotcountLBfail;
    /// <summary>
    /// Incremented by DeadResult for every accepted report, repeats included, and copied to the
    /// clear or fail labels when the mission ends.
    /// </summary>
    public int headshotcount;
    public int bodyshotcount;
    public GameObject pausebutton;
    public GameObject backmusic;
    public UILabel missccmessage;
    public UILabel missfailmessage;
    public UISprite handpic;
    /// <summary>
    /// True when the hand hint was visible at pause time; resume uses it and then clears it.
    /// </summary>
    private bool sshand;

    /// <summary>
    /// Reverses pausebuttonreleased in this order: input and gun first, then time, the action
    /// camera, the fighter, audio and the pause button.
    /// </summary>
    public void resumebuttonreleased()
    {
        this.player.GetComponent<TouchController>().enabled = true;
        this.player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
        Time.timeScale = 1f;
        this.actioncamera.SetActive(true);
        this.pausepanel.SetActive(false);
        this.fly.SetActive(true);
        AudioListener.pause = false;
        this.pausebutton.SetActive(true);
        // Show the hand hint again only if it was visible when the game was paused.
        if (this.sshand)
        {
            this.handpic.gameObject.SetActive(true);
        }
        this.sshand = false;
    }

    /// <summary>
    /// Update calls this on every unpaused frame while the countdown reads 0, from 9.0 to 10.0
    /// seconds after load, so each step must be safe to repeat. The fighter's health is reset to 100
    /// on each of those frames.
    /// </summary>
    public void playbuttonrelease()
    {
        this.exhibitoncamera.SetActive(false);
        this.MissionBriefUI.SetActive(false);
        this.player.SetActive(true);
        this.pausebutton.SetActive(true);
        // Start muted the listener, so the player's sound setting takes effect only when the
        // mission starts.
        if (!GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
        this.backmusic.SetActive(GlobalInfo.MainGameInfo.musicFlag);
        // Unity's object test is false for a destroyed fighter as well as for null, so the health
        // reset is skipped in either case.
        if (this.fly)
        {
            this.fly.GetComponent<FighterBehaviour>().health = 100f;
        }
    }

    private void Start()
    {
        // Mutes audio for the briefing and clears missionend; if it were left true, Update's end
        // check and processGame would both do nothing.
        AudioListener.volume = 0f;
        GlobalInfo.MainGameInfo.missionend = false;
    }

    /// <summary>
    /// Freezes the game: timeScale 0 stops scaled time, including the countdown, and audio, touch
    /// input, the gun, the pause button and the fighter are switched off.
    /// </summary>
    public void pausebuttonreleased()
    {
        this.actioncamera.SetActive(false);
        this.pausepanel.SetActive(true);
        Time.timeScale = 0f;
        AudioListener.pause = true;
        this.player.GetComponent<TouchController>().enabled = false;
        this.player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
        this.pausebutton.SetActive(false);
        this.fly.SetActive(false);
        // Record the hint's visibility before hiding it, for resumebuttonreleased.
        if (this.handpic.gameObject && this.handpic.gameObject.activeSelf)
        {
            this.sshand = true;
        }
        this.handpic.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets currentLevel back to FirstStage instead of advancing it, then loads scene 2, which the
    /// replay button also loads.
    /// </summary>
    public void nextbuttonreleased()
    {
        GlobalInfo.MainGameInfo.currentLevel = GlobalInfo.GameLevel.FirstStage;
        Application.LoadLevel(2);
        AudioListener.pause = false;
    }

    private void Update()
    {
        // Seconds before the start, truncated: at 9.2 s, (int)9.2 = 9 gives 0, which starts the
        // mission on every unpaused frame until 10 s. After that the value is negative and the
        // label keeps its last text.
        int timeleft = 9 - (int) Time.timeSinceLevelLoad;
        if (timeleft >= 0)
        {
            this.sincelevelload.text = "Mission starts in " + timeleft + " seconds...";
            if (timeleft == 0 && Time.timeScale > 0f)
            {
                this.playbuttonrelease();
            }
        }
        // Judges the mission once all five soldiers have a recorded death; the missionend check
        // stops it after processGame has run. All headshots means success, and any body shot means
        // failure.
        if (((!GlobalInfo.MainGameInfo.missionend && !this.soldier_aliveState) && (!this.soldier1_aliveState && !this.soldier2_aliveState)) && (!this.soldier3_aliveState && !this.soldier4_aliveState))
        {
            if ((this.soldier_deadState && this.soldier1_deadState) && (this.soldier2_deadState && this.soldier3_deadState) && this.soldier4_deadState)
            {
                this.processGame(GlobalInfo.MissionEndState.success_allEnemyheadshot);
            }
            else
            {
                this.processGame(GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot);
            }
        }
        // At four of five dead the flag is raised without checking whether any soldier objects
        // still exist, and it drops again whenever deadcount is above 1.
        if (this.deadcount <= 1)
        {
            this.actCameraflag = true;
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
    /// Applies one outcome: disables movement and touch input and hides the gun, then sets the
    /// panels and labels for that case. The guard together with the final missionend assignment
    /// makes any later call do nothing.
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
                // Silences enemy fire, opens the fail panel at once, deactivates soldier1 through
                // soldier4 and writes the fail counts.
                case GlobalInfo.MissionEndState.fail_hostagekillbyenemy:
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    this.levelFail.SetActive(true);
                    if (this.soldier1)
                    {
                        this.soldier1.SetActive(false);
                    }
                    if (this.soldier2)
                    {
                        this.soldier2.SetActive(false);
                    }
                    if (this.soldier3)
                    {
                        this.soldier3.SetActive(false);
                    }
                    if (this.soldier4)
                    {
                        this.soldier4.SetActive(false);
                    }
                    this.headshotcountLBfail.text = this.headshotcount.ToString();
                    this.bodyshotcountLBfail.text = this.bodyshotcount.ToString();
                    message = "Your F 16 has been destroyed.";
                    break;

                // As above, but the fail panel opens 1.5 s later through doActiveFail, and the
                // fighter is hidden too.
                case GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot:
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    if (this.soldier1)
                    {
                        this.soldier1.SetActive(false);
                    }
                    if (this.soldier2)
                    {
                        this.soldier2.SetActive(false);
                    }
                    if (this.soldier3)
                    {
                        this.soldier3.SetActive(false);
                    }
                    if (this.soldier4)
                    {
                        this.soldier4.SetActive(false);
                    }
                    this.headshotcountLBfail.text = this.headshotcount.ToString();
                    this.bodyshotcountLBfail.text = this.bodyshotcount.ToString();
                    message = "Head shots missed";
                    base.Invoke("doActiveFail", 1.5f);
                    if (this.fly)
                    {
                        this.fly.SetActive(false);
                    }
                    break;

                // Opens the clear panel, writes the success counts and hides the fighter.
                case GlobalInfo.MissionEndState.success_allEnemyheadshot:
                    this.levelClear.SetActive(true);
                    this.missionsuccess = true;
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    this.headshotcountLB.text = this.headshotcount.ToString();
                    this.bodyshotcountLB.text = this.bodyshotcount.ToString();
                    if (this.fly)
                    {
                        this.fly.SetActive(false);
                    }
                    if (this.enemybullet)
                    {
                        this.enemybullet.enabled = false;
                    }
                    message = "Excellent! \n Good job";
                    break;
            }

            // Both labels get the same text; whichever panel is active shows it.
            this.missccmessage.text = message;
            this.missfailmessage.text = message;
            // On success the fail panel is hidden in case it was already active.
            if (this.missionsuccess)
            {
                this.levelFail.SetActive(false);
            }
            base.StartCoroutine("showuiroot");
            this.pausebutton.SetActive(false);
            // Set last; any later call skips the whole block.
            GlobalInfo.MainGameInfo.missionend = true;
        }
    }

    /// <summary>
    /// Called by name through Invoke in processGame, so renaming it would break the delayed fail
    /// panel.
    /// </summary>
    public void doActiveFail()
    {
        this.levelFail.SetActive(true);
    }

    /// <summary>
    /// Latches actionStarted true; repeated calls change nothing.
    /// </summary>
    public void AIactionStart()
    {
        if (!this.actionStarted)
        {
            this.actionStarted = true;
        }
    }

    /// <summary>
    /// Records one soldier death report and is ignored once all five are recorded. Before that,
    /// every report updates the headshot banner and one counter, even one with an unknown or
    /// repeated name.
    /// </summary>
    public void DeadResult(GlobalInfo.DeadEnemyResult res)
    {
        string name = res.name;
        bool shootstate = res.shootstate;
        if (!(!this.soldier_aliveState && !this.soldier1_aliveState && (!this.soldier2_aliveState && !this.soldier3_aliveState) && !this.soldier4_aliveState))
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
            // Names are checked in the order Soldier1, Soldier2, Soldier, Soldier3, Soldier4. A
            // slot takes only its first report, which sets its headshot flag and decrements
            // deadcount; a null or unmatched name changes no slot.
            if (name != null)
            {
                if (name != "Soldier1")
                {
                    if (name == "Soldier2")
                    {
                        if (this.soldier2_aliveState)
                        {
                            this.soldier2_deadState = shootstate;
                            this.soldier2_aliveState = false;
                            this.deadcount--;
                        }
                        return;
                    }
                    if (name != "Soldier")
                    {
                        if (name == "Soldier3")
                        {
                            if (this.soldier3_aliveState)
                            {
                                this.soldier3_deadState = shootstate;
                                this.soldier3_aliveState = false;
                                this.deadcount--;
                            }
                            return;
                        }
                        if (name != "Soldier4")
                        {
                            return;
                        }
                        if (this.soldier4_aliveState)
                        {
                            this.soldier4_deadState = shootstate;
                            this.soldier4_aliveState = false;
                            this.deadcount--;
                        }
                        return;
                    }
                    if (this.soldier_aliveState)
                    {
                        this.soldier_deadState = shootstate;
                        this.soldier_aliveState = false;
                        this.deadcount--;
                    }
                    return;
                }
                if (this.soldier1_aliveState)
                {
                    this.soldier1_deadState = shootstate;
                    this.soldier1_aliveState = false;
                    this.deadcount--;
                }
            }
        }
    }

    /// <summary>
    /// Restores time and audio a pause may have left stopped, since timeScale persists across scene
    /// loads, then loads scene 1.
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
