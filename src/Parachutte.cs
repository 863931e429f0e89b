/*
 * Toggles a parachute on the car and flies the car while it is open. Start caches the wind audio,
 * the car controller, the camera, the second child as the canopy and the parent's Rigidbody, and
 * wires the on-screen button to SwitchPara. OpenPara acts only when the chute is closed and
 * CanOpenPara has been set from outside: it takes control away from the car, lowers global
 * gravity, grows the canopy and pulls the camera back. ClosePara reverses each of these steps.
 * Update reads input into Hforce and Vforce, and FixedUpdate turns them into tilt, yaw and lift
 * while the chute is open.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Parachutte : MonoBehaviour {

    private Transform ThePara;
    public Rigidbody CarRb;
    public float speed = 5f;
    public float RotSpeed = 1f;
    public float LatForce = 150f;
    public float Tforce = 15000f;
    public float ParaStrength;
    public bool ParaOpened = false;
    public SmoothFollow _Cam;
    public Transform Follower;

    private RCC_CarControllerV3 _car;
    private AudioSource Wind;
    public bool CanOpenPara = false;
    private Button MobileButton;
    RumbleOverdriveManager _rm;

    private void Start () {

         _rm = FindObjectOfType<RumbleOverdriveManager>();

        Wind = GetComponent<AudioSource> ();
        Wind.volume = 0f;
        _car = FindObjectOfType<RCC_CarControllerV3> ();
        // Needs at least two children; the canopy is shown or hidden only by tweening its scale.
        ThePara = transform.GetChild (1);
        CarRb = transform.parent.GetComponent<Rigidbody> ();
        _Cam = FindObjectOfType<SmoothFollow> ();

        // Start throws if no object named OpenParaglider with a Button exists.
        MobileButton = GameObject.Find ("OpenParaglider").GetComponent<Button> ();
        MobileButton.onClick.AddListener (SwitchPara);

    }

    public void SwitchPara () {

        if (ParaOpened)
            ClosePara ();
        else {
            Debug.Log ("Opening");
               // The manager flag is set before OpenPara checks CanOpenPara, so it turns true even
               // when the chute stays closed.
               _rm.ParachutteOpened = true;
            OpenPara ();
        }

    }

    public void OpenPara () {

        if (!ParaOpened && CanOpenPara) {
            Wind.DOFade (0.65f, 1.5f);
            _car.canControl = false;
            // Physics.gravity is global, so this changes the fall of every rigidbody in the scene,
            // not just the car.
            Physics.gravity = new Vector3 (0, -6, 0);
            // Killing the shared "Para" id stops an unfinished close tween from fighting the open
            // tween over the canopy scale.
            DOTween.Kill ("Para");
            ThePara.DOScale (Vector3.one, 1.75f).SetEase (Ease.OutElastic).SetId ("Para");
            ParaOpened = true;
            _Cam.height = 4f;
            _Cam.distance = 10f;

        }
    }

    public void ClosePara () {
        if (ParaOpened) {
            Wind.DOFade (0f, 1.5f);
            _car.canControl = true;
            Physics.gravity = new Vector3 (0, -12, 0);
            DOTween.Kill ("Para");
            ThePara.DOScale (Vector3.zero, 0.75f).SetEase (Ease.Linear).SetId ("Para");
            ParaOpened = false;
            _Cam.height = 4f;
            _Cam.distance = 6f;
        }

    }

    public float Hforce;
    public float Vforce;
    public Vector3 Lforce;
    public Vector3 TTorque;

    void Update () {

        if (Application.platform == RuntimePlatform.Android) {
            Hforce = ETCInput.GetAxis ("hpara");
            Vforce = -ETCInput.GetAxis ("vpara");
        } else {
            Hforce = Input.GetAxis ("Horizontal");
            Vforce = Input.GetAxis ("Vertical");
        }

         if(Input.GetKey(KeyCode.A)){
             OpenPara();
        }

        if(Input.GetKey(KeyCode.B)){
            ClosePara();
        }

    }

    private float rotationZ;
    private float rotationX;
    private float rotationY;
    private float sensitivityZ = 2f;
    void FixedUpdate () {

        if (ParaOpened) {

            // Roll is rebuilt each step from the current input and does not build up: Hforce 1
            // gives 1*2*20 = 40, clamped to 30 and applied as -30.
            rotationZ = 0;
            rotationZ += Hforce * sensitivityZ * 20;
            rotationZ = Mathf.Clamp (rotationZ, -30f, 30f);

            // Yaw and pitch do build up, by 2 per step at full input, until they reach ±15.
            rotationY += Hforce * sensitivityZ;
            rotationY = Mathf.Clamp (rotationY, -15f, 15f);
            rotationX += Vforce * sensitivityZ;
            rotationX = Mathf.Clamp (rotationX, -15f, 15f);

            // The first assignment sets roll and the second sets pitch, each keeping the other
            // axes.
            CarRb.transform.localEulerAngles = new Vector3 (CarRb.transform.localEulerAngles.x, CarRb.transform.localEulerAngles.y, -rotationZ);
            CarRb.transform.localEulerAngles = new Vector3 (rotationX, CarRb.transform.localEulerAngles.y, CarRb.transform.localEulerAngles.z);
            CarRb.transform.Rotate (0, Hforce * RotSpeed, 0f);

            Vector3 LinearForce = Vector3.zero;

            //This is the force that keep you floting
            Vector3 LiftForce = Vector3.up * ParaStrength;
            // Full forward input (Vforce 1) with ParaStrength 10 gives -40 against lift 10, a net
            // -30, which makes the car dive. Vforce -1 gives a net +50.
            Vector3 DiveForce = new Vector3 (0, -1 * Vforce, 0) * ParaStrength * 4;

            LinearForce += LiftForce;
            LinearForce += DiveForce;

            // The force is relative, so the lift follows the car's tilted local up axis.
            CarRb.AddRelativeForce (LinearForce, ForceMode.Force);

        }
    }
}
