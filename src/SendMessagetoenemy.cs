/*
 * Runs one timed mission. Start sets a 45-second limit in the shared GlobalInfo.MainGameInfo, and
 * Update counts it down, fills the alarm sprite and shows whole seconds while the player is
 * active, failing the mission when time runs out. processGame turns an outcome code into a
 * headshot clear or one of three failures, and the button methods pause, resume or load another
 * scene. GlobalInfo.MainGameInfo.missionend gates the ending: the first outcome sets it, and later
 * outcomes and timeouts then return early.
 */
using UnityEngine;
using System.Collections;

public class SendMessagetoenemy : MonoBehaviour
{

    public TouchController touchcontroller;
    public GUIText headshottext;
    public GameObject levelClear;
    public GameObject levelFail;
    public GameObject pausepanel;
    public GameObject player;
    public GameObject uiroot;
    public bool attackedflag;
    public GUITexture blood;
    public GameObject exhibitoncamera;
    public GameObject MissionBriefUI;
    public float currenttime;
    public bool pausestate;
    public GameObject actioncamera;
    public bool startflag;
    public UISprite alarm;
    public GameObject dog;
    /// <summary>
    /// Reason text for the ending, copied into both result labels at the end of processGame.
    /// </summary>
    private string appendix;
    public UILabel appendixfailLB;
    public UILabel appendixsuccLb;
    public GameObject uianchor;
    /// <summary>
    /// Time.time of the first AIactionStart call; Update waits more than 0.5 seconds past it before
    /// notifying the dog.
    /// </summary>
    private float curtime = 0;
    /// <summary>
    /// One-shot guard, so Bulletnotify is sent to the dog only once per mission.
    /// </summary>
    private bool disableactionstart;
    public GameObject pausebutton;
    public UILabel Utime;
    /// <summary>
    /// Seconds remaining. It is set from missiontime in Start and reduced in Update only while the
    /// player is active.
    /// </summary>
    private float leftmissiontime;
    public GameObject backmusic;
    public bool actCameraflag = true;
    public UISprite handpic;
    /// <summary>
    /// Records whether the hand sprite was visible at pause, so resume shows it again only in that
    /// case.
    /// </summary>
    bool sshand;
    ///<summary>
    ///shot a bullet on the human body will minus the count, when count is zero, then missionfailed.
    ///</summary>
    private int shotcount = 2;
    /// <summary>
    /// Turning the player off and back on makes its components go through disable and enable again.
    /// The countdown and alarm in Update only advance while the player is active.
    /// </summary>
    public void playbuttonrelease()
    {
        player.SetActive(false); //重新初始化枪和位置等数据
        exhibitoncamera.SetActive(false);
        MissionBriefUI.SetActive(false);
        player.SetActive(true);
        currenttime = Time.time;
        uianchor.SetActive(true);
        pausebutton.SetActive(true);
        backmusic.SetActive(GlobalInfo.MainGameInfo.musicFlag);
    }
    /// <summary>
    /// With Time.timeScale at 0, Time.deltaTime is 0, so Update keeps running but the countdown and
    /// alarm fill stop. Scaled WaitForSeconds in showuiroot also stops.
    /// </summary>
    public void pausebuttonreleased()
    {
        actioncamera.SetActive(false);
        pausepanel.SetActive(true);
        Time.timeScale = 0;
        uianchor.SetActive(false);
        AudioListener.pause = true;
        touchcontroller.enabled = false;
        player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
        // Visibility must be read before the sprite is hidden below, or resume could not tell
        // whether to restore it.
        if (handpic && handpic.gameObject.activeSelf)
        {
            sshand = true;
        }
        if (handpic)
        {
            handpic.gameObject.SetActive(false);
        }
        GlobalInfo.MainGameInfo.pauseFlag = true;
        pausebutton.SetActive(false);
    }
    private void setattackedflag() //运动饭的音乐放完以后，才让死亡开始
    {
        attackedflag = true;
    }
    /// <summary>
    /// Reverses pausebuttonreleased step by step, putting the time scale back to 1.
    /// </summary>
    public void resumebuttonreleased()
    {
        Time.timeScale = 1;
        actioncamera.SetActive(true);
        uianchor.SetActive(true);
        AudioListener.pause = false;
        touchcontroller.enabled = true;
        pausepanel.SetActive(false);
        pausebutton.SetActive(true);
        player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
        if (sshand)
        {
            handpic.gameObject.SetActive(true);
        }
        // Pause only ever sets sshand to true, so it is cleared here to let the next pause test
        // the sprite afresh.
        sshand = false;
        GlobalInfo.MainGameInfo.pauseFlag = false;
    }
    public bool getactcameraFlag()
    {
        return actCameraflag;
    }
    void Update()
    {
        // Once time is up with the player active, controls are disabled, the fail panel is shown
        // and the mission is marked ended. The missionend check stops this from repeating every
        // frame, and skips it if another outcome already ended the mission.
        if (leftmissiontime <= 0 && player.activeSelf) //超时处理
        {
            if (GlobalInfo.MainGameInfo.missionend == true)
            {
                return;
            }
            player.GetComponent<FPSInputController>().enabled = false;
            player.GetComponent<TouchController>().enabled = false;
            player.GetComponent<GunHanddle>().CurrentGun.enabled = false;
            pausebutton.SetActive(false);
            levelFail.SetActive(true); //failled
            StartCoroutine("showuiroot");
            GlobalInfo.MainGameInfo.missionend = true;
            return;
        }
        if (player.activeSelf)
        {
            if (startflag == false)
            {
                // Grows by deltaTime / missiontime each frame, so with missiontime 45 it gains
                // about 0.022 per second and reaches 1 after 45 seconds. Once startflag is set,
                // the alarm shows full.
                alarm.fillAmount += Time.deltaTime * 1 / GlobalInfo.MainGameInfo.missiontime; // 1 is the value
            }
            else
            {
                alarm.fillAmount = 1;
            }

            // The cast truncates, so 12.7 seconds shows as "12". The label is written before this
            // frame's decrement.
            int leftsecond = (int)leftmissiontime;
            Utime.text = leftsecond.ToString();
            leftmissiontime = leftmissiontime - Time.deltaTime;
        }

        // DontRequireReceiver keeps SendMessage from logging an error if the dog has no
        // Bulletnotify method.
        if (disableactionstart == false && startflag == true && Time.time - curtime > 0.5) //保证动作声音要在卡通之前， 可能音乐在过场动画之前会响起
        {
            if (dog)
            {
                dog.SendMessage("Bulletnotify", 0, SendMessageOptions.DontRequireReceiver);
            }
            disableactionstart = true;
        }
    }
    /// <summary>
    /// Only the first call counts; later calls keep the original curtime.
    /// </summary>
    public void AIactionStart()
    {
        if (startflag == true)
        {
            return;
        }
        curtime = Time.time;
        startflag = true;
    }
    /// <summary>
    /// Outcome codes: 1 is a headshot win, 2 is a body shot, 3 is the player being attacked, and 4
    /// is the target escaping. Nothing here runs once missionend is set.
    /// </summary>
    void processGame(int no)
    {
        if (GlobalInfo.MainGameInfo.missionend == true)
        {
            return;
        }
        Debug.Log("MissionEnd");
        switch (no)
        {
            case 1: //头部

                player.GetComponent<FPSInputController>().enabled = false;
                player.GetComponent<TouchController>().enabled = false;
                player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
                appendix = "HeadShot";
                headshottext.text = "Headshot!";
                headshottext.color = Color.red;
                levelClear.SetActive(true);
                // Mathf.Max never lowers the stored level. An unset key reads as 0 and becomes 1,
                // while a stored 3 stays 3.
                PlayerPrefs.SetInt("MaxLevel", Mathf.Max(PlayerPrefs.GetInt("MaxLevel"), 1));
                GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"), 1);
                dog.SendMessage("DeadAction", 0, SendMessageOptions.DontRequireReceiver);
                pausebutton.SetActive(false);
                StartCoroutine("showuiroot");
                GlobalInfo.MainGameInfo.missionend = true;
                break;
            // shotcount starts at 2. The first body shot leaves 1 and the mission continues; the
            // second reaches 0 and fails. The dog always receives the remaining count.
            case 2:
                shotcount--;
                appendix = "BodyShot";
                headshottext.text = "Take headshot!";
                headshottext.color = Color.black;
                dog.SendMessage("DeadAction", shotcount, SendMessageOptions.DontRequireReceiver);
                if (shotcount == 0)
                {
                    player.GetComponent<FPSInputController>().enabled = false;
                    player.GetComponent<TouchController>().enabled = false;
                    player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
                    attackedflag = false;
                    // uiroot is hidden here and shown again by showuiroot after 3 seconds, since
                    // attackedflag is false.
                    uiroot.SetActive(false);
                    StartCoroutine("showuiroot");
                    levelFail.SetActive(true);
                    GetComponent<AudioSource>().enabled = true;
                    pausebutton.SetActive(false);
                    GlobalInfo.MainGameInfo.missionend = true;
                }
                break;
            case 3:
                player.GetComponent<FPSInputController>().enabled = false;
                player.GetComponent<TouchController>().enabled = false;
                player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
                appendix = "Being attacked";
                // attackedflag true shortens the showuiroot delay to 0.5 seconds.
                attackedflag = true;
                blood.enabled = true;
                blood.pixelInset = new Rect(0, 0, Screen.width, Screen.height); //让看上去更刺激
                levelFail.SetActive(true);
                GetComponent<AudioSource>().enabled = true;
                pausebutton.SetActive(false);
                StartCoroutine("showuiroot");
                GlobalInfo.MainGameInfo.missionend = true;
                break;
            case 4:
                player.GetComponent<FPSInputController>().enabled = false;
                player.GetComponent<TouchController>().enabled = false;
                player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
                appendix = "Target Escaped";
                attackedflag = false;
                levelFail.SetActive(true);
                GetComponent<AudioSource>().enabled = true;
                StartCoroutine("showuiroot");
                pausebutton.SetActive(false);
                GlobalInfo.MainGameInfo.missionend = true;
                break;
            // Any other code changes no state, but the labels below are still set from whatever
            // appendix already holds.
            default:
                break;
        }
        // Both labels are written, so whichever result panel is showing carries the reason.
        appendixfailLB.text = appendix;
        appendixsuccLb.text = appendix;
    }
    /// <summary>
    /// The wait uses scaled time, so it is held while the game is paused. After it, the dog is
    /// hidden and uiroot is shown; the final one-second wait has nothing after it.
    /// </summary>
    IEnumerator showuiroot()
    {
        if (attackedflag == false)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
        dog.SetActive(false);
        uiroot.SetActive(true);
        yield return new WaitForSeconds(1);
    }

    void Start()
    {
        if (!GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
        // Stored in the shared info because Update's alarm fill divides by it; leftmissiontime
        // starts from the same value.
        GlobalInfo.MainGameInfo.missiontime = 45f; //countdown time
        leftmissiontime = GlobalInfo.MainGameInfo.missiontime;
        // Cleared so a missionend flag left from an earlier mission does not block this one.
        GlobalInfo.MainGameInfo.missionend = false;
    }
    /// <summary>
    /// Time.timeScale and AudioListener.pause are global and carry over to the next scene, so both
    /// are reset here after a pause.
    /// </summary>
    public void homebuttonreleased()
    {
        Application.LoadLevel(1);
        AudioListener.pause = false;
        Time.timeScale = 1;
    }
    public void replybuttonreleased()
    {
        Application.LoadLevel(2);
        AudioListener.pause = false;
        Time.timeScale = 1;
    }
    public void nextbuttonreleased()
    {
        AudioListener.pause = false;
        // The next mission index is raised before scene 2 is loaded.
        GlobalInfo.MainGameInfo.currentLevel++;
        Application.LoadLevel(2);
    }
}
