/*
 * Detects when all four wheels leave the ground and, after a 1 second delay, shows a growing
 * air-time count and the jump's distance along z. When the car lands or collides, the rounded-up
 * air time is added to LevelManager.TotalScore and the distance is passed to AddScore. Every
 * counter is then reset. Detection begins 2 seconds after Start, and DegreeTracker is told when
 * each jump starts and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Player_AirTime : MonoBehaviour {


	public LevelManager lvl;
	public RCC_CarControllerV3 carScript;
	public float airtime;
	public GameObject AirTimeObj;
	public CanvasGroup AirTimeCG;
	public Text AirTimeTxt;
	public bool started;
	private float lateAirTimer=0;

	/// <summary>
	/// Air-time points gained per second once the delay has passed.
	/// </summary>
	private float airTimeSpeed=100f;
	private float delayBeforeAirTime=1f;

    public bool GameOver;

    public bool InAir;




	// Use this for initialization
	void Start () {
		lvl = FindObjectOfType<LevelManager>();
        dt = GetComponent<DegreeTracker>();
        tr = transform;

        carScript = GetComponent<RCC_CarControllerV3>();
		AirTimeObj = GameObject.Find ("AirTimeTxt");

		if(AirTimeObj){
			AirTimeTxt = AirTimeObj.GetComponent<Text> ();
			AirTimeCG = AirTimeObj.GetComponent<CanvasGroup>();
		}

		HideAirTime ();
        Invoke("StartDetector",2f);
    }

    public void StartDetector() {
        started = true;
    }

    public void StopDetector() {
        started = false;
    }

	// Update is called once per frame
	void Update () {
        if (!started)
            return;

        if (GameOver) {
            started = false;
            HideAirTime();
            InAir = false;
            return;
        }


        // Airborne only when none of the four wheel colliders is grounded.
        if (!carScript.RearLeftWheelCollider.isGrounded && !carScript.RearRightWheelCollider.isGrounded && !carScript.FrontLeftWheelCollider.isGrounded && !carScript.FrontRightWheelCollider.isGrounded) {

            InAir = true;

            if (!justJumped) {
                justJumped = true;
                // Records the take-off point once per jump; jumpDist measures only the z change
                // from it.
                jumpStart = tr.position;
            }

            if (!dt.started) {
                dt.StartJump();
            }
            lateAirTimer += Time.deltaTime;
			if (lateAirTimer >= delayBeforeAirTime) {
				ShowAirTime ();
				// Example: 1.5 s in the air skips the first second, then adds 0.5 × 100 = 50
				// points.
				airtime += Time.deltaTime*airTimeSpeed;
                jumpDist = Mathf.Abs(tr.position.z - jumpStart.z);

                if (AirTimeTxt) {
                    AirTimeTxt.text="Air Time \n"+airtime.ToString("0")+"\nJump distance \n"+ jumpDist.ToString("0")+ " m";
                }
			}



        } else if(airtime>0){

            
            InAir = false;
            justJumped = false;
            dt.StopJump();
            AddAirTimeScore ();
			
		}
		else{
            justJumped = false;
            dt.StopJump();
            jumpDist = 0;
            InAir = false;
        }
	}

    float jumpDist;
    float jumpTime;
    Vector3 jumpStart;

    
    Transform tr;
    DegreeTracker dt;
    bool justJumped;

    void ShowAirTime(){
		if (AirTimeCG) {
			Tools3WG.ShowMeThatFuckingCanvas (AirTimeCG, false, 0.25f,0.5f);
		}
	}


	void HideAirTime(){
		if (AirTimeCG) {
			Tools3WG.HideMeThatFuckingCanvas (AirTimeCG, true, 0.25f,0.5f);
		}
	}

	void OnCollisionEnter(Collision col){
        dt.StopJump();
        justJumped = false;
        if (airtime>0) {
			AddAirTimeScore ();

		}

	}
	/// <summary>
	/// While touching anything, the counters are zeroed on every physics step, so contact cancels
	/// the air time in progress.
	/// </summary>
	void OnCollisionStay(Collision col){
        HideAirTime();
        
        airtime=0;
			lateAirTimer = 0;
        jumpDist = 0;
	}


	void AddAirTimeScore(){
		float wonAirTime = Mathf.Ceil (airtime);
		// Copied because jumpDist is zeroed below, before the tween callback that uses it runs.
		float wonJumpDist = jumpDist;

        if (lvl) {
            lvl.TotalScore += wonAirTime;
            lvl.TotalScoreTxt.transform.DOScale(1.5f, 0.25f).SetEase(Ease.OutQuad).OnComplete(
                () => {
                    lvl.TotalScoreTxt.text = lvl.TotalScore.ToString();
                    lvl.TotalScoreTxt.transform.DOScale(1.0f, 0.25f).SetDelay(0.75f);
                }).OnComplete(
                    ()=> {
                        lvl.AddScore(wonJumpDist);
                    }
                    );


        }
        HideAirTime ();
		airtime=0;
			lateAirTimer = 0;
        jumpDist = 0;

    }
}
