/*
 * Runs a two-enemy mission scene. The play button activates the player, and Update then fills an
 * alarm gauge, starts a 30-second countdown and sends each enemy its opening idle command a
 * fraction of a second apart. DeadResult records kills in alive and headshot flags, and Update
 * reads those flags every frame; once both enemies are dead or time runs out, it calls processGame
 * a single time. processGame fills the result labels, saves progress on success and starts
 * showuiroot. The shared GlobalInfo.MainGameInfo.missionend flag keeps the ending from running
 * twice, and the pause and resume handlers freeze and restore time, audio and input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GlobalInfo;

public class ManageLevel2 : MonoBehaviour
{
	#region LEVEL_2
	/// <summary>
	/// Set when the alarm gauge fills or when AIactionStart is called. It gates the countdown and
	/// the opening enemy commands.
	/// </summary>
	private bool actionStarted;

	public GameObject sleepTerror;
	public GameObject sitTerror;

	/// <summary>
	/// True only if that enemy was killed by a headshot, because DeadResult copies the shot's
	/// headshot flag here.
	/// </summary>
	private bool sitTerror_deadState;
	private bool sleepTerror_deadState;

	/// <summary>
	/// Start true and are cleared once per enemy by DeadResult. Update ends the mission when both
	/// are false.
	/// </summary>
	private bool sitTerror_aliveState = true;
	private bool sleepTerror_aliveState = true;

	public GameObject levelClear;
	public GameObject levelFail;
	public GameObject player;

	public GUIText headshottext;
	public GameObject uiroot;

	/// <summary>
	/// Becomes true as soon as either enemy is dead, and is recomputed every frame in Update.
	/// </summary>
	public bool actCameraflag;
	public GameObject desk;

	private bool missionsuccess = false;

	public GameObject exhibitoncamera;
	public GameObject MissionBriefUI;

	float currenttime;
	bool pausestate = false;
	public GameObject pausepanel;

	public GameObject actioncamera;


	public UILabel escapelabel;
	public UISprite alarm;
	/// <summary>
	/// Incremented on every DeadResult call that arrives while an enemy is still alive. They feed
	/// the result labels and the escape count.
	/// </summary>
	int headshotcount = 0;
	int bodyshotcount = 0;


	/// <summary>
	/// Time at which action started; the two opening commands fire 0.5 s and 0.6 s after it.
	/// </summary>
	float curtime;

	public UILabel headshotcountLB;
	public UILabel bodyshotcountLB;
	public UILabel headshotcountLBfail;
	public UILabel bodyshotcountLBfail;
	public UILabel appendixfail;
	public UILabel appendixsuccess;
	public GameObject uianchor;
	/// <summary>
	/// One-shot guards so each enemy receives its opening command exactly once.
	/// </summary>
	bool disableaiactionstart = false;
	bool disableaiactionstart1 = false;
	public GameObject pausebutton;
	int k = 0;
	
	public UILabel Utime;
	/// <summary>
	/// Seconds remaining, copied from the global mission time in Start. It decreases only after
	/// actionStarted is set.
	/// </summary>
	float leftmissiontime;

	public GameObject backmusic;

	bool flag = false;
    public UISprite handpic;

	#region	button event
	/// <summary>
	/// Switches from the briefing to gameplay. Activating the player is what lets Update begin
	/// filling the alarm, since that block requires player.activeSelf.
	/// </summary>
	public void playbuttonrelease()//button의 상태에 따라 결정되는 부분
	{
		exhibitoncamera.SetActive(false);
		MissionBriefUI.SetActive(false);
		player.SetActive(true);
		currenttime = Time.time;
		pausebutton.SetActive(true);
		uianchor.SetActive(true);
		// Background music is enabled only when the global music flag is set.
		backmusic.SetActive(GlobalInfo.MainGameInfo.musicFlag);
		flag = true;

	}
	#endregion

	/// <summary>
	/// Sets listener volume to 0 or 1 from the global sound flag, then sets the mission time to 30
	/// and clears missionend so this scene's end checks can run.
	/// </summary>
	void Start()//시작
	{
		if(GlobalInfo.MainGameInfo.soundFlag == false)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			AudioListener.volume = 1;
		}

		#region	init components(changing based on the level)
		GlobalInfo.MainGameInfo.missiontime = 30;
		leftmissiontime = GlobalInfo.MainGameInfo.missiontime;
		GlobalInfo.MainGameInfo.missionend = false;
		#endregion
	}
	
	void Update()//실행시 계산해서 진행하여야 하는 부분
	{
		#region basic
		if (player.activeSelf)
		{
			if (!actionStarted)
			{
				// At 0.1 per second the gauge goes from empty to full in about 10 seconds; at 60
				// fps each frame adds roughly 0.0017.
				alarm.fillAmount += Time.deltaTime * 0.1f;
				if (alarm.fillAmount == 1)
				{
					actionStarted = true;
					curtime = Time.time;
				}
			}
			else
			{
				alarm.fillAmount = 1;
				// The cast truncates, so 12.7 seconds displays as "12". The label is written
				// before the subtraction, so it shows the value at the start of the frame.
				Utime.text = "" + (int)leftmissiontime;
				leftmissiontime -= Time.deltaTime;
			}
		}
		#endregion

		#region	processing_level
		if (!GlobalInfo.MainGameInfo.missionend)
		{
			// The time-out is checked first, so it wins even if the last enemy died in the same
			// frame. The return skips the camera and AI steps for that frame.
			if (player.activeSelf && (leftmissiontime <= 0))
			{
				processGame (GlobalInfo.MissionEndState.time_over);
				return;
			}
			else if (!sitTerror_aliveState && !sleepTerror_aliveState)
			{
				// Success requires both kills to be headshots; a single body-shot kill gives
				// fail_NotAllEnemyHeadshot.
				if (sitTerror_deadState && sleepTerror_deadState)
					processGame (GlobalInfo.MissionEndState.success_allEnemyheadshot);
				else
					processGame (GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot);
			}
		}
		#endregion

		#region choice camera moving
		if (sitTerror_aliveState && sleepTerror_aliveState)
		{
			actCameraflag = false;
		}		
		else
		{
			actCameraflag = true;
		}
		#endregion

		#region start AI action
		if (actionStarted && !disableaiactionstart)
		{
			// Example: if curtime is 20.0, sitTerror is commanded on the first frame after 20.5
			// and sleepTerror on the first after 20.6.
			if (Time.time - curtime > 0.5f)
			{
				AICommand theCommand = new AICommand();
		
				theCommand.pathNo = 0;
				theCommand.pathType = (int)PathType.Missionstart_path;
				theCommand.commandNo = (int)CommandNo.CMD_IDLE;

				// DontRequireReceiver keeps SendMessage from logging an error if no component
				// handles doCommand.
				sitTerror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
				disableaiactionstart = true;
			}
		}
		if (actionStarted && !disableaiactionstart1)
		{
			if (Time.time - curtime > 0.6f)
			{
				AICommand theCommand = new AICommand();
				
				theCommand.pathType = (int)PathType.Missionstart_path;
				theCommand.commandNo = (int)CommandNo.CMD_IDLE;
				theCommand.pathNo = 0;
				
				sleepTerror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
				disableaiactionstart1 = true;
			}
		}
		#endregion
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a pause stalls this. The if checks use Unity's object
	/// test, which is false for a destroyed object. StopAllCoroutines also ends this coroutine
	/// itself.
	/// </summary>
	IEnumerator showuiroot()
	{
		yield return new WaitForSeconds(2);
		if (sitTerror)
			sitTerror.SendMessage ("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
		if (sleepTerror)
			sleepTerror.SendMessage ("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);

		uiroot.SetActive (true);
		yield return new WaitForSeconds(1);
		StopAllCoroutines ();
	}

	/// <summary>
	/// Runs once per mission because of the missionend guard. It disables player input, hides the
	/// gun and fills the labels for the given outcome. missionend is set last.
	/// </summary>
	void processGame(MissionEndState Endstate)
	{
		if (GlobalInfo.MainGameInfo.missionend)
		{
			return;
		}

		player.GetComponent<FPSInputController>().enabled = false;
		player.GetComponent<TouchController>().enabled = false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		string appendixtext = string.Empty;

		if (player)
		{
			
			player.GetComponent<FPSInputController>().enabled = false;
			player.GetComponent<TouchController>().enabled = false;
			player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		}

		switch (Endstate)
		{
		case MissionEndState.fail_NotAllEnemyHeadshot:
			appendixtext = "Head Shots Missed";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			// Escape count is the two enemies minus the kills counted; for example, one headshot
			// and no body shots shows "1".
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			// Only this failure delays the fail panel, by 1.5 s through Invoke by name; the other
			// failures show it at once.
			Invoke("doActiveFail", 1.5f);
			break;
		case MissionEndState.fail_playerdead:
			appendixtext = "You Dead by Enemy";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_enemyEscaped:
			appendixtext = "Enemy Escaped!";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_killhostage:
			appendixtext = "Civilain have died";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_hostagekillbyenemy:
			appendixtext = "Civilain have died";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.success_allEnemyheadshot:
			appendixtext = "Excellent!\n Good job";
			headshotcountLB.text = "" + headshotcount;
			bodyshotcountLB.text = "" + bodyshotcount;
			levelClear.SetActive (true);
			missionsuccess = true;
			
			// PlayerPrefs.GetInt returns 0 for a missing key, so the first clear stores 2, while
			// an existing higher value such as 5 is kept. The global index is then read back from
			// the saved value.
			PlayerPrefs.SetInt("MaxLevel",Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),2));
			GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),2);
			break;
		case MissionEndState.success_cleared:
			appendixtext = "Congratulations!\n Good job";
			headshotcountLB.text = "" + headshotcount;
			bodyshotcountLB.text = "" + bodyshotcount;
			Invoke("doActiveClear", 1.5f);
			missionsuccess = true;
			PlayerPrefs.SetInt("MaxLevel",Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),2));
			GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),2);
			break;
		case MissionEndState.time_over:
			appendixtext = "Time Over";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (2 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		default:
			break;
		}
		// Hides the fail panel on any success outcome.
		if (missionsuccess)
			levelFail.SetActive(false);

		appendixsuccess.text = appendixtext;
		appendixfail.text = appendixtext;
		// Started by name so that showuiroot reveals the result UI after its delay.
		StartCoroutine("showuiroot");
		
		pausebutton.SetActive(false);

		GlobalInfo.MainGameInfo.missionend = true;
	}
	
	#region AI analyze
	/// <summary>
	/// Lets another component start the action early without waiting for the alarm gauge. Only the
	/// first call records curtime.
	/// </summary>
	public void AIactionStart()
	{
		if (actionStarted == false)
		{
			curtime = Time.time;
			actionStarted = true;

		}
	}

	public void doActiveClear()
	{
		levelClear.SetActive (true);
	}
	public void doActiveFail()
	{
		levelFail.SetActive (true);
	}
	
	/// <summary>
	/// Ignored once both enemies are dead. The shot counts change before the name check, so a
	/// report with an unmatched name or for an already dead enemy still counts a shot without
	/// changing any state.
	/// </summary>
	public void DeadResult(DeadEnemyResult res)
	{
		string name = res.name;
		bool shootstate = res.shootstate;
		if (sitTerror_aliveState == false && sleepTerror_aliveState == false)
			return;
		if (shootstate)
		{
			headshottext.text = "Headshot!";
			headshottext.color = Color.red;
			headshotcount++;
		}
		else
		{
			headshottext.text = "bodyshot";
			headshottext.color = Color.black;
			bodyshotcount++;
		}	
		switch (name)
		{
		case "SitTerror":
			if (sitTerror_aliveState == true)
			{
				sitTerror_deadState = shootstate;
				sitTerror_aliveState = false;
				// The desk is removed when the sitting enemy dies.
				Destroy(desk);
			}
			break;
		case "SleepTerror":
			if (sleepTerror_aliveState == true)
			{
				sleepTerror_deadState = shootstate;
				sleepTerror_aliveState = false;
			}
			break;
		}
	}
	#endregion
	#region postprocess level
	/// <summary>
	/// Loads scene index 1 and then clears the audio pause and restores timeScale, which a pause
	/// may have set to 0.
	/// </summary>
	public void homebuttonreleased()
	{
	

		Application.LoadLevel(1);

		AudioListener.pause = false;
		Time.timeScale = 1.0f;

	}
	
	public void replybuttonreleased()
	{
	
		Application.LoadLevel(2);
		
		AudioListener.pause = false;
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Advances the static level index and reloads scene 2. Only the audio pause is cleared here.
	/// </summary>
	public void nextbuttonreleased()
	{
		MainGameInfo.currentLevel++;
		Application.LoadLevel(2);
		
		AudioListener.pause = false;
	}
	#endregion
	
	#region AI routing path
	/// <summary>
	/// Alternates an enemy that has finished a command: idle leads to walking on patrol path 0, and
	/// walking leads to idle on patrol path 1. Any other command number gets no new command.
	/// </summary>
	public void FinishCommand(GameObject terror)
	{
		int curCommandNo = terror.GetComponent<TerrorBehaviour>().getCurcommandNO();	
		int curPathNo = terror.GetComponent<TerrorBehaviour>().getCurpathNO();
		AICommand theCommand = new AICommand();
		
		switch (curCommandNo)
		{
		case (int)CommandNo.CMD_IDLE:
			theCommand.pathType = (int)PathType.PatrolPath;
			theCommand.commandNo = (int)CommandNo.CMD_WALK;
			theCommand.pathNo = 0;
			
			terror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
			break;
		case (int)CommandNo.CMD_WALK:
			theCommand.pathType = (int)PathType.PatrolPath;
			theCommand.commandNo = (int)CommandNo.CMD_IDLE;
			theCommand.pathNo = 1;
			
			terror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
		break;
		default:
		break;
		}
	}
	#endregion
	

	/// <summary>
	/// Setting timeScale to 0 makes Time.deltaTime zero, which freezes the alarm and the countdown.
	/// sshand remembers whether the hand picture was visible so that resume restores it only in
	/// that case.
	/// </summary>
	public void pausebuttonreleased()
	{
		actioncamera.SetActive(false);
		pausepanel.SetActive(true);
		uianchor.SetActive(false);
		AudioListener.pause = true;
		Time.timeScale = 0.0f;
		pausebutton.SetActive(false);
		player.GetComponent<TouchController>().enabled = false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);

        if(handpic.gameObject && handpic.gameObject.activeSelf)
        {
            sshand = true;
        }

        handpic.gameObject.SetActive(false);
	}

    /// <summary>
    /// Set by pause when the hand picture was showing, and cleared by resume.
    /// </summary>
    bool sshand;

	/// <summary>
	/// Reverses pausebuttonreleased, re-enabling touch input and the gun. The hand picture returns
	/// only if it was showing at pause time, and the flag is then reset.
	/// </summary>
	public void resumebuttonreleased()
	{
		Time.timeScale = 1.0f; 
		actioncamera.SetActive(true);
		pausepanel.SetActive(false);
		uianchor.SetActive(true);
		AudioListener.pause = false;
		player.GetComponent<TouchController>().enabled = true;
		pausebutton.SetActive(true);

		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
        if (sshand)
            handpic.gameObject.SetActive(true);

        sshand = false;
	}
	#endregion
}
