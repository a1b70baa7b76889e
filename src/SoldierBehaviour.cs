/*
 * Drives one enemy soldier in one of two modes. Aggressive walks between randomly chosen waypoints
 * and stops at each one to play a shooting routine. Idle keeps turning toward the target and
 * launches a missile every shotPeriod seconds while in range. Damage lowers health, and at zero it
 * spawns blood and a death prefab, destroys the soldier and sends a DeadResult to the GameManager
 * object.
 */
using UnityEngine;
using System.Collections;

public class SoldierBehaviour : MonoBehaviour
{

    public Transform target;
    public GameObject frontDie;
    public GameObject backDie;
    public GameObject blood_prefab;

    /// <summary>
    /// Used only in Aggressive mode; Start reads index 0, so it must not be empty for that type.
    /// </summary>
    public Transform[] wayPoints;
    private Vector3 nextTarget;
    private int currentIndex;

    public GameObject groundToAirMissile;
    public GameObject shotPos;
    public Camera maincamera;

    private bool aimedFlag;
    private bool inRange;

    public float shotPeriod = 3.0f;
    public float shotRange = 50.0f;
    /// <summary>
    /// True while ShootinAction runs; during that time Update only turns the soldier toward the
    /// target and does not move it.
    /// </summary>
    private bool shootingActionFlag;

    private float timeCounter = 0.0f;

    public GlobalInfo.AIType currentType;
    public float health = 40.0f;
    void Start()
    {
        if (currentType == GlobalInfo.AIType.Aggresive)
        {
            nextTarget = wayPoints[currentIndex].position;
        }

        timeCounter = 0.0f;
    }

    void Update()
    {
        // Nothing happens without a target, or while maincamera is disabled.
        if (target == null) return;

        if (!maincamera.enabled)
        {
            return;
        }

        Vector3 targetPos = new Vector3(target.position.x, transform.position.y, target.position.z);

        // Compares the main camera's forward with the direction from the target to the soldier. A
        // value of 0.75 or more means the soldier lies within about 41 degrees of the view
        // direction.
        float dotValue = Vector3.Dot(Camera.main.transform.forward, (transform.position - target.position).normalized);

        if (dotValue >= 0.75f)
        {
            inRange = true;
        }
        else
        {
            inRange = false;
        }

        switch (currentType)
        {
            case GlobalInfo.AIType.Aggresive:
                if (shootingActionFlag == true)
                {
                    Vector3 shootTargetPos = new Vector3(target.position.x, transform.position.y, target.position.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(shootTargetPos - transform.position), Time.deltaTime * 10);

                    return;
                }

                // Moves 30 units per second along the soldier's own forward direction, in world
                // space.
                transform.Translate(transform.forward * Time.deltaTime * 30, Space.World);

                // Within 30 units of the waypoint, the soldier draws random indices until one
                // differs from the current one. With fewer than 2 waypoints, any draw is accepted,
                // since no different index exists. Example: with 3 waypoints and current 1, a draw
                // of 1 is retried.
                if (Vector3.Distance(transform.position, nextTarget) < 30)
                {
                    bool found = false;
                    int nextIndex = 0;

                    while (!found)
                    {
                        nextIndex = Random.Range(0, wayPoints.Length);
                        if (nextIndex != currentIndex || wayPoints.Length < 2)
                        {
                            found = true;
                        }
                        currentIndex = nextIndex;
                    }
                    // The flag is set before the coroutine starts, so movement stops from the next
                    // frame.
                    shootingActionFlag = true;

                    StartCoroutine(ShootinAction());

                    nextTarget = wayPoints[currentIndex].position;

                }

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextTarget - transform.position), Time.deltaTime);

                break;

            case GlobalInfo.AIType.Idle:
                if (aimedFlag == false)
                {
                    StartCoroutine(AimingAction());
                }
                aimedFlag = true;

                Vector3 aimedTargetPosition = new Vector3(target.position.x, transform.position.y, target.position.z);


                // Being within shotRange forces inRange true. It never sets it false; the view
                // check above decides otherwise.
                if (Vector3.Distance(aimedTargetPosition, transform.position) < shotRange)
                {
                    inRange = true;
                }

                // At 60 fps the factor is about 1.67, and Slerp clamps it to 1, so the soldier
                // snaps to face the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(aimedTargetPosition - transform.position), Time.deltaTime * 100);
                timeCounter += Time.deltaTime;

                // The counter resets only when a shot fires, so a soldier kept out of range fires
                // as soon as it comes back in range.
                if (timeCounter >= shotPeriod && inRange)
                {
                    StartCoroutine(IdleShootAction());
                    timeCounter = 0f;
                }
                break;

            default:
                break;
        }


    }

    // A missile's blast: no headshot.
    public void Damage(float val)
    {
        Damage(val, false);
    }

    /// <summary>
    /// Hits after death are ignored. The death prefab follows the parity of whole seconds:
    /// Time.time 7.9 gives 7, which is odd, so backDie is used. shootState is passed on in the
    /// result, and the one-argument overload passes false.
    /// </summary>
    public void Damage(float val, bool shootState)
    {
        if (health <= 0.0f)
        {
            return;
        }
        health = health - val;
        if (health <= 0.0f)
        {
            health = 0.0f;

            Instantiate(blood_prefab, transform.position + new Vector3(0.0f, 4.0f, 0.0f), Quaternion.identity);
            if ((int)Time.time % 2 == 0)
            {

                Instantiate(frontDie, transform.position, Quaternion.identity);
            }
            else
            {

                Instantiate(backDie, transform.position, Quaternion.identity);
            }

            // Destroy takes effect after the current frame, so the lines below still run and
            // gameObject.name is still readable.
            Destroy(gameObject);

            Resources.UnloadUnusedAssets();  //flush the memory.

            GlobalInfo.DeadEnemyResult result = new GlobalInfo.DeadEnemyResult(this.gameObject.name, shootState);

            GameObject.Find("GameManager").SendMessage("DeadResult", result, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Fires only if the soldier was in range when the routine began. After shotPeriod it switches
    /// back to walking and clears the flag so Update resumes movement.
    /// </summary>
    IEnumerator ShootinAction()
    {
        animation.CrossFade("HoldingWeapon");
        if (inRange == true)
        {
            Instantiate(groundToAirMissile, shotPos.transform.position, shotPos.transform.rotation);
        }

        yield return new WaitForSeconds(shotPeriod);

        animation.CrossFade("Walking");
        shootingActionFlag = false;

    }

    IEnumerator AimingAction()
    {
        animation.CrossFade("HoldingWeapon");
        yield return new WaitForSeconds(2f);

    }

    /// <summary>
    /// The missile is created at once; the yield only ends the routine.
    /// </summary>
    IEnumerator IdleShootAction()
    {
        Instantiate(groundToAirMissile, shotPos.transform.position, shotPos.transform.rotation);
        yield return new WaitForEndOfFrame();
    }
}
