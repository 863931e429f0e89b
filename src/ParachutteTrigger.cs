/*
 * When the player enters this trigger, it lets the parachute open, has the manager switch canvas
 * and show the tutorial, and starts a red blink on the button that KillBlink stops. StartNow must
 * run before any trigger, because it fills _para and _rm.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class ParachutteTrigger : MonoBehaviour {

    public Parachutte _para; 
    public Image ParaBt;
    public RumbleOverdriveManager _rm;

    public void StartNow () {
        _para = FindObjectOfType<Parachutte> ();
          _rm = FindObjectOfType<RumbleOverdriveManager>();
    }

    private void OnTriggerEnter (Collider other) {

        if (other.tag == "Player") {
             _rm.ChangeCanvas();
             _rm.ShowTutorial();
            _para.CanOpenPara = true;
            BlinkBt ();
        }

    }

    private void BlinkBt () {
        ParaBt.color = new Color32 (255, 255, 255, 255);
        ParaBt.DOColor (Color.red, 1f).SetLoops (-1, LoopType.Yoyo).SetId ("Blink");
    }

    public void KillBlink () {
        DOTween.Kill ("Blink");
    }

}
