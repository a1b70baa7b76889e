/*
 * Runs a three-enemy mission scene using the same flow as the two-enemy level. The play button
 * activates the player, an alarm gauge fills, a 30-second countdown runs, and one opening idle
 * command goes to all three enemies 0.5 s after action starts. DeadResult records kills, and
 * Update calls processGame once when time runs out or all three are dead. In this level any
 * all-dead outcome counts as success, distinguishing only all headshots from a plain clear. The
 * shared GlobalInfo.MainGameInfo.missionend flag stops the ending from running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GlobalInfo;

public class ManageLevel3 : MonoBehaviour
{
	#region LEVEL_3
	/// <summary>
	/// Set when the alarm fills or AIactionStart is called. It gates the countdown and the opening
	/// commands.
	/// </summary>
	private bool actionStarted;

	public GameObject sleepTerror;
	public GameObject sitTerror;
	public GameObject newsoldier;

	/// <summary>
	/// True only when that enemy was killed by a headshot, because DeadResult copies the shot flag
	/// here.
	/// </summary>
	private bool sitTerror_deadState;
	private bool sleepTerror_deadState;
	private bool newsoldier_deadState;

	private bool sleepTerror_runawaystate;
	private bool sitTerror_runawaystate;
	private bool newsoldier_runawaystate;

	/// <summary>
	/// Start true and are cleared once per enemy in DeadResult. All three must be false for the
	/// kill-based ending.
	/// </summary>
	private bool sitTerror_aliveState = true;
	private bool sleepTerror_aliveState = true;
	private bool newsoldier_aliveState = true;

    private int deadcount = 3;

	public GameObject levelClear;
	public GameObject levelFail;
	public GameObject player;

	public GUIText headshottext;
	public GameObject uiroot;

	public bool actCameraflag;
	public GameObject desk;

	private bool missionsuccess = false;

	public GameObject exhibitoncamera;
	public GameObject MissionBriefUI;

	float currenttime;
	bool playbuttonreleaseflag = false;
	bool aiactflag = false;
	public GameObject pausepanel;
	bool pausestate = false;

	public GameObject actioncamera;
	public UISprite alarm;
	public UILabel headshotcountLB;
	public UILabel bodyshotcountLB;
	public UILabel headshotcountLBfail;
	public UILabel bodyshotcountLBfail;
	/// <summary>
	/// Incremented on each DeadResult call that arrives while any enemy is alive. They are used for
	/// the result labels and the escape count.
	/// </summary>
	int headshotcount = 0;
	int bodyshotcount = 0;
	public UILabel escapelabel;
	public UILabel appendixfail;
	public UILabel appendixsuccess;
	public GameObject uianchor;
	/// <summary>
	/// One-shot guard so the opening command is sent only once.
	/// </summary>
	bool disableaiact = false;
	/// <summary>
	/// Time when action started; the opening command waits 0.5 s after it.
	/// </summary>
	float curtime;

	
	public GameObject pausebutton;
	
	public UILabel Utime;
	/// <summary>
	/// Seconds left, copied from the global 30-second mission time in Start.
	/// </summary>
	float leftmissiontime;
	
	
	
	public GameObject backmusic;
	
	
	#region	button event

	#endregion
	
	
	#region	Monobehavior Method
	/// <summary>
	/// Maps the global sound flag to a listener volume of 0 or 1, sets a 30-second mission time and
	/// clears missionend so the end checks in Update run for this scene.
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
		#region	basic
		if (player.activeSelf)
		{
			if (!actionStarted)
			{
				// Fills from empty to full in about 10 seconds; each frame adds a tenth of the
				// frame's duration.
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
				// The cast truncates, so 9.9 seconds displays as "9". The label is updated before
				// the frame's time is subtracted.
				Utime.text = "" + (int)leftmissiontime;
				leftmissiontime -= Time.deltaTime;
			}
		}
		#endregion
		
		#region	processing_level
		if (!GlobalInfo.MainGameInfo.missionend)
		{
			// The time-out is checked before the kill state, so it takes priority if both happen
			// in the same frame.
			if (player.activeSelf && (leftmissiontime <= 0))
			{
				processGame (GlobalInfo.MissionEndState.time_over);
				return;
			}
			else if (!sitTerror_aliveState && !sleepTerror_aliveState && !newsoldier_aliveState)
			{
				// With every enemy dead the mission always succeeds. Any body-shot kill only
				// changes the outcome to success_cleared, which shows the clear panel after a
				// delay.
				if (sitTerror_deadState && sleepTerror_deadState && newsoldier_deadState)
					processGame (GlobalInfo.MissionEndState.success_allEnemyheadshot);
                else
					processGame (GlobalInfo.MissionEndState.success_cleared);
			}
		}
		#endregion
		
		#region choice camera moving
		// The flag stays false while any two enemies are alive and turns true once at most one
		// remains. For example, with only sitTerror dead the third branch keeps it false; if
		// sleepTerror also dies, the else branch sets it true.
		if (sitTerror_aliveState && sleepTerror_aliveState)
		{
			actCameraflag = false;
		}
		else if (sitTerror_aliveState && newsoldier_aliveState)
		{
			actCameraflag = false;
		}
		else if (sleepTerror_aliveState && newsoldier_aliveState)
		{
			actCameraflag = false;
		}		
		else
		{
			actCameraflag = true;
		}
		#endregion
		
		#region start AI action
		if (actionStarted && !disableaiact)
		{
			if (Time.time - curtime > 0.5f)
			{
				// One command is built and sent to all three enemies in the same frame.
				AICommand theCommand = new AICommand();
				
				theCommand.pathNo = 0;
				theCommand.pathType = (int)PathType.Missionstart_path;
				theCommand.commandNo = (int)CommandNo.CMD_IDLE;
				
				sleepTerror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
				
				sitTerror.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
				newsoldier.SendMessage ("doCommand", theCommand, SendMessageOptions.DontRequireReceiver);
				disableaiact = true;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Waits 2 s of scaled time, notifies each enemy that still exists that the mission ended,
	/// shows uiroot, then after another second stops every coroutine on this behaviour, including
	/// itself.
	/// </summary>
	IEnumerator showuiroot()
	{
		yield return new WaitForSeconds(2);
		if (sitTerror)
			sitTerror.SendMessage ("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
		if (sleepTerror)
			sleepTerror.SendMessage ("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
		if (newsoldier)
			newsoldier.SendMessage ("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
		uiroot.SetActive (true);
		yield return new WaitForSeconds(1);
		StopAllCoroutines ();
	}
	#endregion
	#region process game
	#region post process level
	/// <summary>
	/// Returns at once if the mission has already ended. Otherwise it disables player input, hides
	/// the gun, fills the labels for the outcome and sets missionend as its final step.
	/// </summary>
	void processGame(MissionEndState Endstate)
	{
		if (GlobalInfo.MainGameInfo.missionend)
		{
			return;
		}
		string appendixtext = string.Empty;
		player.GetComponent<FPSInputController>().enabled = false;
		player.GetComponent<TouchController>().enabled = false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);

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
			// Escape count is three enemies minus the kills counted; for example, two headshots
			// and one body shot shows "0".
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			Invoke("doActiveFail", 1.5f);
			break;
		case MissionEndState.fail_playerdead:
			appendixtext = "You Dead by Enemy";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_enemyEscaped:
			appendixtext = "Enemy Escaped!";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_killhostage:
			appendixtext = "Civilain have died";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.fail_hostagekillbyenemy:
			appendixtext = "Civilain have died";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		case MissionEndState.success_allEnemyheadshot:
			appendixtext = "Excellent!\n Good job";
			headshotcountLB.text = "" + headshotcount;
			bodyshotcountLB.text = "" + bodyshotcount;
			levelClear.SetActive (true);
			missionsuccess = true;
			
			// A missing key reads as 0, so the first clear saves 3, while a stored value above 3
			// is kept. The global index then mirrors the saved value.
			PlayerPrefs.SetInt("MaxLevel",Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),3));
			GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),3);
			break;
		case MissionEndState.success_cleared:
			appendixtext = "Congratulations!\n Good job";
			headshotcountLB.text = "" + headshotcount;
			bodyshotcountLB.text = "" + bodyshotcount;
			missionsuccess = true;
			PlayerPrefs.SetInt("MaxLevel",Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),3));
			GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Max(PlayerPrefs.GetInt("MaxLevel"),3);
			// The clear panel appears 1.5 s later through Invoke by name.
			Invoke("doActiveClear", 1.5f);
			break;
		case MissionEndState.time_over:
			appendixtext = "Time Over";
			headshotcountLBfail.text = "" + headshotcount;
			bodyshotcountLBfail.text = "" + bodyshotcount;
			escapelabel.text = (3 - headshotcount - bodyshotcount).ToString();
			levelFail.SetActive (true);
			break;
		default:
			break;
		}
		// On either success outcome the fail panel is hidden.
		if (missionsuccess)
			levelFail.SetActive(false);
		
		appendixsuccess.text = appendixtext;
		appendixfail.text = appendixtext;
		StartCoroutine("showuiroot");
		
		pausebutton.SetActive(false);
		
		GlobalInfo.MainGameInfo.missionend = true;
	}
	#endregion

	/// <summary>
	/// Invoke targets, called by name after the 1.5-second delay set in processGame.
	/// </summary>
	public void doActiveClear()
	{
		levelClear.SetActive (true);
	}
	public void doActiveFail()
	{
		levelFail.SetActive (true);
	}
	
	
	#region AI analyze
	/// <summary>
	/// Starts the action immediately if it has not started yet; only the first call sets curtime.
	/// </summary>
	public void AIactionStart()
	{
		if (!actionStarted)
		{
			actionStarted = true;
			curtime = Time.time;
		}
	}
	
	/// <summary>
	/// Ignored once all three enemies are dead. The shot is counted before the name is matched, so
	/// a repeated or unmatched report still raises a count. Names must exactly match "SitTerror",
	/// "SleepTerror" or "NewSoldier".
	/// </summary>
	public void DeadResult(DeadEnemyResult res)
	{
		string name = res.name;
		bool shootstate = res.shootstate;
		if (sitTerror_aliveState == false && sleepTerror_aliveState == false && newsoldier_aliveState == false)
			return;
		if (shootstate)
		{
			headshottext.text = "Headshot!";
			headshottext.color = Color.red;
			headshotcount++;
		}
		else
		{
			headshottext.text = "Take headshot!";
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
			}
			break;
		case "SleepTerror":
			if (sleepTerror_aliveState == true)
			{
				sleepTerror_deadState = shootstate;
				sleepTerror_aliveState = false;
			}
			break;
		case "NewSoldier":
			if (newsoldier_aliveState == true)
			{
				newsoldier_deadState = shootstate;
				newsoldier_aliveState = false;
			}
			break;
		}
	}
	#endregion
	#endregion
	
	#region	postprocess level
	/// <summary>
	/// Clears the audio pause and restores timeScale before loading scene index 1, so a paused game
	/// does not carry over.
	/// </summary>
	public void homebuttonreleased()
	{
		AudioListener.pause = false;
		Time.timeScale = 1.0f;
		Application.LoadLevel(1);	
	}
	
	/// <summary>
	/// Reloads scene 2 and then undoes any pause state.
	/// </summary>
	public void replybuttonreleased()
	{
		Application.LoadLevel(2);
		AudioListener.pause = false;
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Advances the static level index and reloads scene 2; only the audio pause is cleared here.
	/// </summary>
	public void nextbuttonreleased()
	{
		MainGameInfo.currentLevel++;
		Application.LoadLevel(2);
		AudioListener.pause = false;
	}
	#endregion
	
	#region	AI routing path
	/// <summary>
	/// Moves an enemy that has finished a command between idle and walking. Idle is followed by a
	/// walk on patrol path 0, and a walk is followed by idle on patrol path 1; any other command
	/// gets nothing new.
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
	/// A timeScale of 0 zeroes Time.deltaTime, so the countdown and alarm stop, and the
	/// WaitForSeconds calls in showuiroot stall until resume.
	/// </summary>
	public void pausebuttonreleased()
	{
		player.GetComponent<TouchController>().enabled = false;
		actioncamera.SetActive(false);
		pausepanel.SetActive(true);
		uianchor.SetActive(false);
		Time.timeScale = 0.0f; 
		AudioListener.pause = true;
		pausebutton.SetActive(false);
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the briefing and activates the player, which is the condition Update needs to start
	/// the alarm. Music follows the global music flag.
	/// </summary>
	public void playbuttonrelease()//button의 상태에 따라 결정되는 부분
	{
		exhibitoncamera.SetActive(false);
		MissionBriefUI.SetActive(false);
		player.SetActive(true);
		playbuttonreleaseflag = true;
		currenttime = Time.time;
		pausebutton.SetActive(true);
		uianchor.SetActive(true);
		backmusic.SetActive(GlobalInfo.MainGameInfo.musicFlag);
	}

	
	/// <summary>
	/// Reverses the pause, restoring touch input, time, the camera, the UI, audio and the gun.
	/// </summary>
	public void resumebuttonreleased()
	{
		player.GetComponent<TouchController>().enabled = true;
		Time.timeScale = 1.0f; 
		actioncamera.SetActive(true);
		pausepanel.SetActive(false);
		uianchor.SetActive(true);
		AudioListener.pause = false;
		pausebutton.SetActive(true);
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
	}
	#endregion


}
