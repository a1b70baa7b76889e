/*
 * Runs a five-enemy mission that starts itself after a 9-second countdown. At the end of the
 * countdown, Update calls playbuttonrelease, which activates the player and aims every enemy's
 * TerrorBehaviour at it. Start sends idle patrol commands to three enemies, and FinishCommand then
 * alternates walk and idle for them unless they are auto-attacking. While the player is active a
 * 40-second clock runs; DeadResult counts enemies down to zero for success, and an expired clock
 * fails the mission. processGame, guarded by the shared missionend flag, settles the result, and
 * pause/resume also remember whether the hand hint was showing.
 */
using UnityEngine;
using System.Collections;

public class ManageLevel5 : MonoBehaviour
{

    #region new instance
	
	/// <summary>
	/// Only read by AIactionStart to ignore repeat calls.
	/// </summary>
	private bool 		actionStarted=false;
	
	
    public GameObject sleepTerror;
    public GameObject sitTerror;
	
	 public 	GameObject newsoldier;
	 public 	GameObject sitTerror2;
	public 	GameObject sitTerror3;
    public Camera gunview;
    //death state for AI
    private bool sitTerror_deadState = false;
    private bool sleepTerror_deadState = false;
	 private bool newsoldier_deadState=false;
	 private bool ultrarayed=false;
	 private bool sitTerror2_deadState = false;
    private bool sitTerror3_deadState = false;

    //alive state for ai
    private bool sitTerror_aliveState = true;
    private bool sleepTerror_aliveState = true;
    private bool newsoldier_aliveState = true;
    private bool sitTerror3_aliveState=true;
	 private bool sitTerror2_aliveState=true;
    /// <summary>
    /// Five enemies are tracked; DeadResult lowers this once per enemy and Update treats 0 as
    /// success.
    /// </summary>
    private int deadcount = 5;
    public GameObject levelClear;
    public GameObject levelFail;

    public GameObject player;

    public GUIText headshottext;

    public GameObject uiroot;

    public bool actCameraflag = false;

    public GameObject desk;

    private bool missionsuccess = false;

    /// <summary>
    /// Records Time.time when play begins.
    /// </summary>
    public float curtime;

    public UILabel sincelevelload;

    public GameObject exhibitoncamera;

    public GameObject MissionBriefUI;

    public GameObject pausepanel;

    public GameObject actioncamera;

    private bool pausestate = false;

    public UISprite alarm;

    public UILabel headshotcountLB;
    public UILabel bodyshotcountLB;
    public UILabel headshotcountLBfail;
    public UILabel bodyshotcountLBfail;

    private int headshotcount = 0;
    private int bodyshotcount = 0;

    /// <summary>
    /// Assigned from Camera.main only in playbuttonrelease, so ontelescope does nothing before play
    /// starts.
    /// </summary>
    private Camera maincamera;
    public UILabel escapelabel;
	

    public UILabel appendixfail;
    public UILabel appendixsuccess;
    public GameObject uianchor;

	public GameObject telescope;
	
	private float curtime1=0;
    bool disableaiact = false;

   public GameObject pausebutton;
   
	#endregion
	
	
	public UILabel Utime;
	private float leftmissiontime;
	public GameObject backmusic;
	public 		UISprite handpic;
	
	    /// <summary>
	    /// Remembers whether the hand hint was visible at pause, so resume can show it again.
	    /// </summary>
	    private bool sshand=false;

	  /// <summary>
	  /// Called either from a button or automatically by Update when the countdown reaches 0.
	  /// </summary>
	  public void playbuttonrelease()
    {


        exhibitoncamera.SetActive(false);
        MissionBriefUI.SetActive(false);
		player.SetActive(true);
        curtime = Time.time;
        maincamera = Camera.main;
		
		uianchor.SetActive(true);
		pausebutton.SetActive(true);
		//control the AI behavior
		 sleepTerror.GetComponent<TerrorBehaviour>().target = player.transform;

        sitTerror.GetComponent<TerrorBehaviour>().target = player.transform;
        sitTerror2.GetComponent<TerrorBehaviour>().target = player.transform;
        sitTerror3.GetComponent<TerrorBehaviour>().target = player.transform;

        newsoldier.GetComponent<TerrorBehaviour>().target = player.transform;
		
		if(GlobalInfo.MainGameInfo.musicFlag){backmusic.SetActive(true);}
	   else
	   		{backmusic.SetActive(false);}

	

    }

    /// <summary>
    /// Resets missionend so processGame works for this mission, and sets the clock to 40 seconds.
    /// </summary>
    void Start()
    {

		if(!GlobalInfo.MainGameInfo.soundFlag)
		{AudioListener.volume=0;}
		else{AudioListener.volume=1;}
       
       GlobalInfo.MainGameInfo.missiontime=40;
		leftmissiontime=GlobalInfo.MainGameInfo.missiontime;
        //AIinstruction.
       GlobalInfo.AICommand cmd = new GlobalInfo.AICommand();
        cmd.pathNo = 0;
        cmd.pathType = (int)GlobalInfo.PathType.PatrolPath;
        cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_IDLE;


        newsoldier.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);


        sitTerror2.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
        sitTerror3.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
		
		GlobalInfo.MainGameInfo.missionend=false;

    }

    // Update is called once per frame
    void Update()
    {  if(player.activeSelf)
		{
			     // The meter is held full and the clock runs whenever the player is active, with
			     // no wait for AIactionStart.
			     alarm.fillAmount=1;
					int timeremain=(int)leftmissiontime;
					Utime.text= timeremain.ToString();
					leftmissiontime=leftmissiontime-Time.deltaTime;
		}
		
	   // Counts down from 9 in whole seconds since load; for example, at 3.4 s the label reads 6.
	   // Negative values leave the label unchanged.
	   int timeleft=9-(int) Time.timeSinceLevelLoad;
		if(timeleft>=0)
			this.sincelevelload.text= "Mission starts in " +timeleft.ToString() +" seconds...";
		
		// The condition holds on every frame between 9 and 10 seconds after load, so
		// playbuttonrelease can run more than once; the timeScale test skips it while paused.
		if(timeleft==0&&Time.timeScale>0)
		{
			playbuttonrelease();
		}
	
		
        if (!GlobalInfo.MainGameInfo.missionend)
        {

            if (deadcount == 0)
            {
                // Headshot success needs all five headshot flags; any body shot gives
                // success_cleared.
                if (sleepTerror_deadState && sitTerror_deadState && this.newsoldier_deadState && this.sitTerror2_deadState && this.sitTerror3_deadState)
                {
                    processGame(GlobalInfo.MissionEndState.success_allEnemyheadshot);
                }
                else
                {

                    processGame(GlobalInfo.MissionEndState.success_cleared);
                }

            }
			
			
			
			// Running out of time ends the mission as fail_killhostage, which shows "Truck
			// Destroyed!". The clock only runs down after the player is active, so this cannot
			// fire before play starts.
			if(leftmissiontime<=0)
			{
				processGame(GlobalInfo.MissionEndState.fail_killhostage);
				
			}
           

        }


        // deadcount above 1 sets the flag false, and exactly 1 sets it true; at 0 the flag keeps
        // its last value.
        if (this.deadcount > 1)
        {
            this.actCameraflag = false;
        }
        else
        {

			if(this.deadcount==1)
			{
            	actCameraflag = true;
			}
        }

    }

	public void nextbuttonreleased()
	{
		GlobalInfo.MainGameInfo.currentLevel += 1;
		AudioListener.pause = false;
		
		Application.LoadLevel(2);
	}

    /// <summary>
    /// Enemies in auto-attack mode get no new patrol command.
    /// </summary>
    public void FinishCommand(GameObject terror)
    {

        if (terror.GetComponent<TerrorBehaviour>().autoattackplayerflag)
        {
            return;

        }
        int curcommand = terror.GetComponent<TerrorBehaviour>().getCurcommandNO();
        int curpathno = terror.GetComponent<TerrorBehaviour>().getCurpathNO();

        GlobalInfo.AICommand cmd = new GlobalInfo.AICommand();
        // Finishing idle starts a walk on patrol path 1, and finishing a walk starts idle on path
        // 0; other commands get no follow-up.
        switch (curcommand)
        {

            case (int)GlobalInfo.CommandNo.CMD_IDLE:

                cmd.pathType = (int)GlobalInfo.PathType.PatrolPath;
                cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_WALK;
                cmd.pathNo = 1;
                terror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
                break;

            case (int)GlobalInfo.CommandNo.CMD_WALK:
                cmd.pathType = (int)GlobalInfo.PathType.PatrolPath;
                cmd.commandNo = (int)GlobalInfo.CommandNo.CMD_IDLE;
                cmd.pathNo = 0;
                terror.SendMessage("doCommand", cmd, SendMessageOptions.DontRequireReceiver);
                break;

            default:
                break;
        }

    }


    /// <summary>
    /// Applies only the first ending; missionend, set at the end, turns every later call into an
    /// early return.
    /// </summary>
    private void processGame(GlobalInfo.MissionEndState Endstate)
    {

        if (GlobalInfo.MainGameInfo.missionend)
        {
            return;
        }

		string appendixcomment=string.Empty;

        // Turns off player input and hides the gun as soon as the result is decided.
        player.GetComponent<FPSInputController>().enabled = false;
		player.GetComponent<TouchController>().enabled=false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		
        if (player)
        {
            player.GetComponent<FPSInputController>().enabled = false;
			player.GetComponent<TouchController>().enabled=false;
			player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
        }


        switch (Endstate)
        {

            case GlobalInfo.MissionEndState.fail_NotAllEnemyHeadshot:
			appendixcomment="Head Shots Missed";
				headshotcountLBfail.text = this.headshotcount.ToString();
            	bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            	// Escaped count is 5 minus headshots minus body shots; for example, 2 headshots
            	// and 1 body shot show 2.
            	escapelabel.text = (5-this.headshotcount - this.bodyshotcount).ToString();
			Invoke("doActiveFail",1.5f);
                break;

            case GlobalInfo.MissionEndState.fail_playerdead:
			 appendixcomment="You Dead by Enemy";
			     headshotcountLBfail.text = this.headshotcount.ToString();
            	bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            	escapelabel.text = (5-this.headshotcount - this.bodyshotcount).ToString();
                levelFail.SetActive(true);
                break;

            case GlobalInfo.MissionEndState.fail_enemyEscaped:
			appendixcomment="Enemy Escaped!";
			    headshotcountLBfail.text = this.headshotcount.ToString();
            	bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            	escapelabel.text = (5-this.headshotcount - this.bodyshotcount).ToString();
                levelFail.SetActive(true);
                break;

            // Timeout failure: it leaves the escape label unchanged and turns back on the
            // AudioSource that AIactionStart disabled.
            case GlobalInfo.MissionEndState.fail_killhostage:
			appendixcomment="Truck Destroyed!";
		 	headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
                levelFail.SetActive(true);
					GetComponent<AudioSource>().enabled = true;
                break;

            case GlobalInfo.MissionEndState.fail_hostagekillbyenemy:
			appendixcomment="Civilain have died";
			     headshotcountLBfail.text = this.headshotcount.ToString();
            bodyshotcountLBfail.text = this.bodyshotcount.ToString();
            	escapelabel.text = (5-this.headshotcount - this.bodyshotcount).ToString();
                levelFail.SetActive(true);
                break;

            case GlobalInfo.MissionEndState.success_allEnemyheadshot:
			appendixcomment="Excellent!\n Good job";
			    headshotcountLB.text = this.headshotcount.ToString();
            bodyshotcountLB.text = this.bodyshotcount.ToString();
                levelClear.SetActive(true);
				missionsuccess=true;
				// Saved progress only rises: MaxLevel becomes at least 5, and maxLevelIndex
				// mirrors it.
				PlayerPrefs.SetInt("MaxLevel",Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),5) );
        GlobalInfo.MainGameInfo.maxLevelIndex =Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),5) ;
                break;

            case GlobalInfo.MissionEndState.success_cleared:
			appendixcomment="Congratulation!\nGood job";
			 headshotcountLB.text = this.headshotcount.ToString();
            bodyshotcountLB.text = this.bodyshotcount.ToString();
				// Shows the clear panel after 1.5 scaled seconds; the string must match
				// doActiveClear.
				Invoke("doActiveClear",1.5f);
				
			missionsuccess=true;
				PlayerPrefs.SetInt("MaxLevel",Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),5) );
        GlobalInfo.MainGameInfo.maxLevelIndex =Mathf.Max( PlayerPrefs.GetInt("MaxLevel"),5) ;

                break;
				
				case GlobalInfo.MissionEndState.time_over:
				appendixcomment=("Time Over");
				    headshotcountLBfail.text = this.headshotcount.ToString();
            	headshotcountLBfail.text = this.headshotcount.ToString();
            	escapelabel.text = (5-this.headshotcount - this.bodyshotcount).ToString();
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
		
        appendixsuccess.text = appendixcomment;
        appendixfail.text =appendixcomment;

        // Delayed reveal of the end UI; the pause button is hidden so the game cannot be paused
        // over the result.
        StartCoroutine("showuiroot");
        pausebutton.SetActive(false);

        // Shared flag that ends Update's end checks and blocks further processGame calls until the
        // next Start.
        GlobalInfo.MainGameInfo.missionend = true;

    }

    /// <summary>
    /// After 2 scaled seconds, notifies each of the five enemy objects that still exists. It then
    /// shows the UI root and stops all coroutines after 1 more second.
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

        if (sitTerror2)
        {
            sitTerror2.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }
        if (sitTerror3)
        {
            sitTerror3.SendMessage("notifyMissionEnd", SendMessageOptions.DontRequireReceiver);
        }

        uiroot.SetActive(true);
        yield return new WaitForSeconds(1);
        StopAllCoroutines();
    }

    /// <summary>
    /// Only the first call takes effect; it disables this object's AudioSource.
    /// </summary>
    public void AIactionStart()
    {
        if (actionStarted)
        {
            return;
        }

        actionStarted = true;
		
		GetComponent<AudioSource>().enabled = false;
		

    }

    /// <summary>
    /// Toggles the UltraRedRayCamera on the main camera with each call, and zooms the gun if it is
    /// not zooming.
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
    /// Mirrors pausebuttonreleased, and also shows handpic again if it was visible when the game
    /// was paused.
    /// </summary>
    public void resumebuttonreleased()
    {
        Time.timeScale = 1f;
        actioncamera.SetActive(true);
        pausepanel.SetActive(false);
		uianchor.SetActive(true);
		pausebutton.SetActive(true);
        AudioListener.pause = false;
		player.GetComponent<TouchController>().enabled=true;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(true);
		
		if(sshand)
		{
			handpic.gameObject.SetActive(true);
		}
		sshand=false;
    }

    /// <summary>
    /// Once every enemy is marked dead, further reports are ignored before any counter changes.
    /// Otherwise the feedback text and counters update before the name is matched.
    /// </summary>
    public void DeadResult(GlobalInfo.DeadEnemyResult res)
    {
        string name = res.name;
        bool headshot = res.shootstate;
        bool ifalive=(sitTerror_aliveState==true)||(sleepTerror_aliveState==true)||(newsoldier_aliveState==true)||(sitTerror3_aliveState==true)||(sitTerror2_aliveState==true);
		
		if(!ifalive)
		return;
			
        if (headshot)
        {
            headshottext.text = "Headshot!";
             headshottext.color = Color.red ;
            headshotcount++;
        }
        else
        {
            headshottext.text = "Take headshot";
             headshottext.color =Color.black ;
            bodyshotcount++;
        }
		
		

        switch (name)
        {
            // An enemy already marked dead breaks out without lowering deadcount, so each enemy
            // lowers it only once.
            case "SitTerrorTruck":
                if (!sitTerror_aliveState)
                {
                    break;
                }

                sitTerror_deadState = headshot;



                sitTerror_aliveState = false;
				deadcount--;
                break;
				
				
				 case "SleepTerrorTruck":
                if (!sleepTerror_aliveState)
                {
                    break;
                }

                this.sleepTerror_deadState = headshot;

                this.sleepTerror_aliveState = false;
				deadcount--;

                break;

            case "NewSoldier":
				
                 if (!this.newsoldier_aliveState)
                {
                    break;
                }
				

                this.newsoldier_deadState = headshot;

                this.newsoldier_aliveState = false;
				deadcount--;
				
				break;
			case "SitTerror2":
				
				  if (!this.sitTerror2_aliveState)
                {
                    break;
                }
				 this.sitTerror2_deadState = headshot;
                //kille the sitterror
                this.sitTerror2_aliveState = false;
                deadcount--;
				break;
				
			case "SitTerror3":
				
				  if (!this.sitTerror3_aliveState)
                {
                    return;
                }
				 this.sitTerror3_deadState = headshot;
                //kille the sitterror
                this.sitTerror3_aliveState = false;
                deadcount--;
				break;
			

            // Names not listed here change nothing beyond the shot counters.
            default:
                break;
        }

    }



    public void doActiveClear()
    {
        levelClear.SetActive(true);
    }
    public void doActiveFail()
    {
        levelFail.SetActive(true);
    }
    /// <summary>
    /// Loads scene 1 and resets the global pause and time scale.
    /// </summary>
    public void homebuttonreleased()
    {
        Application.LoadLevel(1);
        AudioListener.pause = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Reloads scene 2 with the same currentLevel.
    /// </summary>
    public void replybuttonreleased()
    {
        Application.LoadLevel(2);
        AudioListener.pause = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Freezes time and audio and hides input, gun and UI. handpic's visibility is saved in sshand
    /// before it is hidden, so resume can restore it.
    /// </summary>
    public void pausebuttonreleased()
    {
        actioncamera.SetActive(false);
        pausepanel.SetActive(true);
        Time.timeScale = 0f;
        AudioListener.pause = true;
        pausebutton.SetActive(false);
        player.GetComponent<TouchController>().enabled=false;
		player.GetComponent<GunHanddle>().CurrentGun.gameObject.SetActive(false);
		uianchor.SetActive(false);
		
		if(handpic.gameObject&&handpic.gameObject.activeSelf)
		{	
			sshand=true;
		}
		handpic.gameObject.SetActive(false);

    }
}
