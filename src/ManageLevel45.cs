/*
 * Runs one four-enemy mission, from the brief screen through play to the result panels.
 * playbuttonrelease activates the player, and Update then fills an alarm meter until AIactionStart
 * is called. After that call Update counts down a 40-second clock and sends one idle command to
 * the enemies. DeadResult marks each enemy dead once and notes whether it was a headshot; Update
 * turns a deadcount of 0 into success and an expired clock into time_over. Every ending goes
 * through processGame, which is guarded by the shared GlobalInfo.MainGameInfo.missionend flag,
 * fills the labels, saves progress and starts showuiroot.
 */
using UnityEngine;
using System.Collections;

public class ManageLevel45 : MonoBehaviour 
{

    
	
	/// <summary>
	/// Set once by AIactionStart. Before it, Update fills the alarm; after it, the mission clock
	/// runs and the one-shot AI block in Update can fire.
	/// </summary>
	private bool actionStarted=false;
	
	//character
	public 	GameObject sleepTerror;
	public 	GameObject sitTerror;
	
 	public 	GameObject newsoldier;

	public 	GameObject talkingterror;
	
	 /// <summary>
	 /// Each deadState is copied from the shot's headshot flag when that enemy dies, and each
	 /// aliveState flips to false so that enemy is counted only once.
	 /// </summary>
	 private bool sitTerror_deadState = false;
    private bool sleepTerror_deadState = false;
    private bool newsoldier_deadState = false;
	private bool talking_deadState = false;
    private bool sleepTerror_runawaystate=false;
    private bool sitTerror_runawaystate=false;
    private bool newsoldier_runawaystate=false;
	private bool talking_runawaystate=false;
    private bool sitTerror_aliveState=true;
    private bool sleepTerror_aliveState=true;
    private bool newsoldier_aliveState=true;
	private bool talking_aliveState=true;
    /// <summary>
    /// Starts at four, one per tracked enemy, and DeadResult lowers it once per enemy; 0 means
    /// every enemy is down.
    /// </summary>
    private int deadcount=4;
    public UISprite alarm;
    public GameObject levelClear;
    public GameObject levelFail;
    public GameObject player;
    public GUIText headshottext;
    public GameObject uiroot;
    public bool actCameraflag;
    public GameObject desk;
    private bool missionsuccess=false;
    public GameObject exhibitoncamera;
    public GameObject MissionBriefUI;
    public bool settackflag;
    private float currenttime;
    private bool playbuttonflag = false;
    public GameObject pausepanel;
    private  bool pausestate=false;
    public GameObject actioncamera;
    public UILabel headshotcountLB;
    public UILabel bodyshotcountLB;
	public UILabel headshotcountLBfail;
    public UILabel bodyshotcountLBfail;
    private int headshotcount=0;
    private int bodyshotcount=0;
	public Camera gunview;
	public Camera maincamera;
	public UILabel escapelabel;
	

	
	public UILabel appendixfail;
	public UILabel appendixsuccess;
	public GameObject uianchor;

	  /// <summary>
	  /// Never reassigned in this class, so Update's half-second test compares Time.time against 0.
	  /// </summary>
	  private float curtime=0;
    /// <summary>
    /// Latches the one-shot AI block in Update so it runs a single time.
    /// </summary>
    bool disableaiact = false;
	
  	//mission end properties
	public	GameObject telescope;
	public GameObject  pausebutton;
	 private bool ultrarayed=false;
	 public UILabel Utime;
	 /// <summary>
	 /// Seconds left in the mission, copied from the shared mission time in Start; it only
	 /// decreases once actionStarted is true.
	 /// </summary>
	 private float leftmissiontime;
	 public GameObject backmusic;

	
	/// <summary>
	/// Reverses every step of pausebuttonreleased, so the two must be changed together.
	/// </summary>
	public void resumebuttonreleased()
	{
		   
	    Time.timeScale = 1f;
		actioncamera.SetActive(true);
		pausepanel.SetActive(false);
		uianchor.SetActive(true);
		AudioListener.pause = false;
		pausebutton.SetActive(true);
		player.GetComponent<TouchController>().enabled=true;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
 	}



    /// <summary>
    /// Activating the player is what enables the player.activeSelf branches in Update, including
    /// the alarm and the time_over check.
    /// </summary>
    public void playbuttonrelease()
    {

        exhibitoncamera.SetActive(false);
        MissionBriefUI.SetActive(false);
		player.SetActive(true);
        currenttime = Time.time;
        playbuttonflag = true;
		pausebutton.SetActive(true);
		uianchor.SetActive(true);
	   // Background music object follows the global musicFlag setting.
	   if(GlobalInfo.MainGameInfo.musicFlag){backmusic.SetActive(true);}
	   else
	   		{backmusic.SetActive(false);}
		
		
		//control the backmusic

    }
    
	
	// Use this for initialization
	void Start () 
	{
	// soundFlag maps to a global listener volume of 0 or 1.
	if(!GlobalInfo.MainGameInfo.soundFlag)
		{AudioListener.volume=0;}
		else{AudioListener.volume=1;}
		
		// Writes 40 seconds into the shared GlobalInfo and resets missionend, so processGame is
		// not blocked by an ending left over from a previous mission.
		GlobalInfo.MainGameInfo.missiontime=40;
		leftmissiontime=GlobalInfo.MainGameInfo.missiontime;
		
		GlobalInfo.MainGameInfo.missionend=false;
	}
	
	/// <summary>
	/// timeScale 0 freezes Time.deltaTime, which stops both the alarm fill and the mission clock
	/// while paused.
	/// </summary>
	public void pausebuttonreleased()
	{
		player.GetComponent<TouchController>().enabled=false;
	 	actioncamera.SetActive(false);
		pausepanel.SetActive(true);
		uianchor.SetActive(false);
		Time.timeScale=0;
		AudioListener.pause=true;
	  	pausebutton.SetActive(false);
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(player.activeSelf)
            { 
				
				if(!actionStarted)
				{
                // At 0.1 per second an empty meter reaches 1 after about 10 seconds of play, and
                // the mission then fails as fail_killhostage.
                alarm.fillAmount += Time.deltaTime * 0.1f;
                if (alarm.fillAmount == 1)
                {
                    processGame(GlobalInfo.MissionEndState.fail_killhostage);
                }
            	}
				else{
					// Once action starts, the meter is held full and the label shows truncated
					// whole seconds; for example 12.7 left shows "12".
					alarm.fillAmount=1;
					int timeremain=(int)leftmissiontime;
					Utime.text= timeremain.ToString();
					leftmissiontime=leftmissiontime-Time.deltaTime;
				}
				
        }
        if (!GlobalInfo.MainGameInfo.missionend )
        {
			// Checked before the kill count, so a clock at 0 ends the mission as time_over; the
			// return also skips the rest of Update for that frame.
			if( player.activeSelf && leftmissiontime<=0)
			{
				processGame(GlobalInfo.MissionEndState.time_over);
				return;
			}
			else if (deadcount == 0)
			{
                // The headshot success needs every enemy's headshot flag to be true; a single body
                // shot gives success_cleared instead.
                if (sleepTerror_deadState && sitTerror_deadState && newsoldier_deadState && newsoldier_deadState && talking_deadState)
                {
                    processGame(GlobalInfo.MissionEndState.success_allEnemyheadshot);
                }
                else
                {

                    processGame(GlobalInfo.MissionEndState.success_cleared);
                }
            }
        }

        // deadcount of 4, 3 or 2 sets the flag false; 1 or 0 sets it true.
        if (this.deadcount > 1)
        {
            this.actCameraflag = false;
        }
        else
        {
            actCameraflag = true;
        }
		
		   if(actionStarted==true&&!disableaiact&&Time.time-curtime>0.5f)
        {
		 	// Indexes peoples[0] and peoples[1], so that array needs at least two entries.
		 	for (int i = 0; i < 2; i++) {	peoples[i].GetComponent<peopleBehaviour>().LieDownAction();	}
				
		   // All four enemies get CMD_IDLE on Missionstart_path 0; DontRequireReceiver lets an
		   // object without doCommand ignore the message.
		   GlobalInfo.AICommand cmd = new GlobalInfo.AICommand();
            cmd.pathNo = 0;
            cmd.pathType = (int)GlobalInfo.PathType.Missionstart_path;
            cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_IDLE;

            sleepTerror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
            sitTerror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
            newsoldier.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
			talkingterror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
			
			
            disableaiact = true;
        }
		
        
		
	}

    /// <summary>
    /// Waits 2 scaled seconds, then tells each enemy object that still exists that the mission has
    /// ended. A destroyed or unassigned object tests false and is skipped. It then shows the UI
    /// root and, after 1 more second, stops every coroutine on this behaviour.
    /// </summary>
    IEnumerator showuiroot()
    {
        yield return new WaitForSeconds(2);
     
         
         if (sitTerror)
        {
            sitTerror.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }

        
        if (sleepTerror)
        {
            sleepTerror.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }

       
        if (newsoldier)
        {
            newsoldier.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }
		 
        if (talkingterror)
        {
            talkingterror.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }
		
        uiroot.SetActive(true);
        yield return new WaitForSeconds(1);
        StopAllCoroutines();
    }

	  /// <summary>
	  /// Only the first ending is applied; later calls return here because missionend is set at the
	  /// end of this method.
	  /// </summary>
	  private void processGame(GlobalInfo.MissionEndState Endstate)
    {

        if (GlobalInfo.MainGameInfo.missionend)
        {
            return;
        }
		string appendixcomment=string.Empty ;

        // Turns off movement and touch input and hides the current gun, so the player can no
        // longer act once the result is decided.
        player.GetComponent<FPSInputController>().enabled = false;
		player.GetComponent<TouchController>().enabled=false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		
 
        if (player)
        {
            player.GetComponent<FPSInputController>().enabled = false;
			player.GetComponent<TouchController>().enabled=false;
			player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
        }
		
        // Fail cases write the counts to the fail labels. The escaped count is 4 minus headshots
        // minus body shots; for example, 1 headshot and 1 body shot show 2.
        switch (Endstate)
        {
			case GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot:
			appendixcomment="Head Shots Missed";
			 headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
			levelFail.SetActive(true);
			Invoke("doActiveFail",1.5f);
			break;
		  case GlobalInfo.MissionEndState.fail_playerdead:
		 		appendixcomment="You Dead by Enemy";
		  headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
		levelFail.SetActive(true);
		break;

		case GlobalInfo.MissionEndState.fail_enemyEscaped:
		  appendixcomment="Enemy Escaped!";
		 headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
		levelFail.SetActive(true);
		break;
		
		case GlobalInfo.MissionEndState.fail_killhostage:
		   appendixcomment="Civilain have died";
		   headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
		levelFail.SetActive(true);
		break;

		case GlobalInfo.MissionEndState.fail_hostagekillbyenemy:
			appendixcomment="Civilain have died";
			 headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
        	 // Same two-person lie-down as in Update, again needing at least two entries in
        	 // peoples.
        	 for (int i = 0; i < 2; i++) {	peoples[i].GetComponent<peopleBehaviour>().LieDownAction();	}
			levelFail.SetActive(true);
			break;

			


            case GlobalInfo.MissionEndState.success_allEnemyheadshot:
			     	appendixcomment="Excellent!\n Good job";
			     headshotcountLB.text = this.headshotcount.ToString();
            bodyshotcountLB.text = this.bodyshotcount.ToString();
				levelClear.SetActive(true);
			missionsuccess=true;
				// Progress only rises: a stored MaxLevel of 2 becomes 4, while a stored 6 stays 6.
				// maxLevelIndex mirrors the stored value.
				PlayerPrefs.SetInt("MaxLevel",Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),4) );
        GlobalInfo.MainGameInfo.maxLevelIndex =Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),4) ;
				break;
			case GlobalInfo.MissionEndState.success_cleared:
			    appendixcomment="Congratulation!\nGood job";
			  headshotcountLB.text = this.headshotcount.ToString();
            bodyshotcountLB.text = this.bodyshotcount.ToString();
		
			missionsuccess=true;
				PlayerPrefs.SetInt("MaxLevel",Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),4) );
        GlobalInfo.MainGameInfo.maxLevelIndex =Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),4) ;

				// This success panel appears after 1.5 scaled seconds through Invoke; the method
				// name string must match doActiveClear.
				Invoke("doActiveClear", 1.5f);
				
				break;
			case GlobalInfo.MissionEndState.time_over:
			    appendixcomment=("Time Over");
			    headshotcountLBfail.text = this.headshotcount.ToString();
            	bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            	escapelabel.text = (4-this.headshotcount - this.bodyshotcount).ToString();
				levelFail.SetActive(true);
				break;

        default:
            break;
        }
		
		// A success result forces the fail panel off.
		if(missionsuccess)
		{
			levelFail.SetActive(false);
		}

        // Both panels get the same text because only one of them ends up visible.
        appendixsuccess.text = appendixcomment;
        appendixfail.text = appendixcomment;

         StartCoroutine("showuiroot");
         pausebutton.SetActive(false);

        // missionend is shared global state. It blocks further endings and Update's end checks
        // until the next Start resets it.
        GlobalInfo.MainGameInfo.missionend = true;

    }
	
	/// <summary>
	/// Called by name through Invoke from processGame.
	/// </summary>
	public void doActiveClear()
	{
		levelClear.SetActive(true);
	}
	public void doActiveFail()
	{
		levelFail.SetActive(true);
	}
	/// <summary>
	/// Only the first call takes effect; it also disables this object's AudioSource.
	/// </summary>
	public void AIactionStart()
	{
		if(actionStarted)
		{
			return;
		}
		
		actionStarted=true;
		GetComponent<AudioSource>().enabled = false;
		
	}
	
    /// <summary>
    /// The feedback text and the shot counters change before the name is matched, so they change on
    /// every call.
    /// </summary>
    public void DeadResult(GlobalInfo.DeadEnemyResult res)
    {
        string name = res.name;
        bool headshot = res.shootstate;

        if (headshot)
        {
            headshottext.text = "Headshot!";
             headshottext.color = Color.red;
            headshotcount++;
        }
        else
        {
            headshottext.text = "Take headshot!";
             headshottext.color = Color.black ;
            bodyshotcount++;
        }
        // Names must match these strings exactly; any other name leaves the enemy state unchanged.
        switch (name)
        {
            case "SitTerror":

                // An enemy already marked dead returns early, so deadcount is never lowered twice
                // for it.
                if (!this.sitTerror_aliveState)
                {
                    return;
                }

                sitTerror_deadState = headshot;
               
                //kille the sitterror
                this.sitTerror_aliveState = false;
				deadcount--;
				break;
			case "SleepTerror":
				
                 if (!this.sleepTerror_aliveState)
                {
                    return;
                }
                this.sleepTerror_deadState=headshot;
				this.sleepTerror_aliveState=false;
				deadcount--;
				break;
			case "NewSoldier":
				
				 if (!this.newsoldier_aliveState)
                {
                    return;
                }
				this.newsoldier_deadState =headshot;
				this.newsoldier_aliveState =false;
				deadcount--;
				break;
			case "TalkingTerror":
				if(!this.talking_aliveState)
				{
					return;
				}
				
				this.talking_deadState=headshot;
				this.talking_aliveState=false;
				deadcount--;
			  
                break;

            // Hitting a civilian clears the feedback text and ends the mission as
            // fail_hostagekillbyenemy.
            case "people":
            headshottext.text = string.Empty;
            processGame(GlobalInfo.MissionEndState.fail_hostagekillbyenemy);

            break;
			
        }

    }

    /// <summary>
    /// Civilian objects; Update and processGame call LieDownAction on the first two.
    /// </summary>
    public GameObject[] peoples;
	
	
	/// <summary>
	/// timeScale and AudioListener.pause are global and carry over to the next scene, so they are
	/// reset before loading scene 1.
	/// </summary>
	public void homebuttonreleased()
	{
		AudioListener.pause = false;
		Time.timeScale = 1f;
		Application.LoadLevel(1);
	}

    /// <summary>
    /// Reloads scene 2 with the same currentLevel, so the same mission plays again.
    /// </summary>
    public void replybuttonreleased()
    {
		AudioListener.pause = false;
		Time.timeScale = 1f;
    	Application.LoadLevel(2);
    }
	
	/// <summary>
	/// Raises the shared level index before loading scene 2, so the next mission is chosen from it.
	/// </summary>
	public void nextbuttonreleased()
	{
		GlobalInfo.MainGameInfo.currentLevel += 1;
        
		Application.LoadLevel(2);
		AudioListener.pause = false;
	}

	/// <summary>
	/// Only runs when maincamera is assigned. Each call toggles the UltraRedRayCamera on
	/// Camera.main and zooms the gun if it is not already zooming. ultrarayed stays false in this
	/// class.
	/// </summary>
	public void ontelescope()
    {
        if (maincamera)
        {
			
			Camera.main.GetComponent<UltraRedRayCamera>().enabled=!Camera.main.GetComponent<UltraRedRayCamera>().enabled;
			
            if (!player.GetComponent<GunHanddle>().CurrentGun.Zooming&&!ultrarayed)
            {
                player.GetComponent<GunHanddle>().CurrentGun.Zoom();
            }
        }
    }
	
	
	
	
	
	/// <summary>
	/// Patrol loop driven by the enemy's own report: finishing idle starts a walk on patrol path 0,
	/// and finishing a walk starts idle on path 1. Any other command gets no follow-up.
	/// </summary>
	public void FinishCommand(GameObject terror)
    {


        int curcommand = terror.GetComponent<TerrorBehaviour>().getCurcommandNO();
        int curpathno = terror.GetComponent<TerrorBehaviour>().getCurpathNO();

        GlobalInfo.AICommand cmd = new GlobalInfo.AICommand();
        switch (curcommand)
        {

            case (int)GlobalInfo.CommandNo.CMD_IDLE:

                cmd.pathType = (int)GlobalInfo.PathType.PatrolPath;
                cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_WALK;
                cmd.pathNo = 0;
                terror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
                break;

            case (int)GlobalInfo.CommandNo.CMD_WALK:
                cmd.pathType = (int)GlobalInfo.PathType.PatrolPath;
                cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_IDLE;
                cmd.pathNo = 1;
                terror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
                break;

            default:
                break;
        }

    }
}
