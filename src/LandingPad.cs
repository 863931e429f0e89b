/*
 * Scores a landing by the player's car on this pad. StartNow must run before any trigger contact,
 * because OnTriggerEnter and WaitForStop use the references it looks up. A first Player contact
 * closes the parachute, takes away control and starts a coroutine. The coroutine waits until the
 * car has slowed, turns its distance from TargetCenter into a score, opens and selects the next
 * level, saves, and shows the continue panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LandingPad : MonoBehaviour
{
    private Rigidbody Carrb;
    private bool AlreadyLanded;


    public Transform TargetCenter;
    public CanvasGroup ScorePanel;
    public RumbleOverdriveManager _rm;

    public CanvasGroup ContinuePanel;
    float distance;




    public void StartNow()
    {
        _rm = FindObjectOfType<RumbleOverdriveManager>();
        Carrb = FindObjectOfType<RCC_CarControllerV3>().GetComponent<Rigidbody>();
    }
    void OnTriggerEnter(Collider other)
    {
        // AlreadyLanded keeps a second trigger contact from restarting the landing sequence.
        if(other.tag == "Player" && AlreadyLanded == false)
        {
            AlreadyLanded = true;
            _rm.Landed = true;
            FindObjectOfType<Parachutte>().ClosePara();
            FindObjectOfType<RCC_CarControllerV3>().canControl = false;
            StartCoroutine("WaitForStop");
        }
    }

    IEnumerator WaitForStop()
    {
        Debug.Log("Car Landed waiting for quasi null speed");
        // A speed threshold of 5 lets scoring begin before the car has fully stopped.
        yield return new WaitUntil(() => Carrb.velocity.magnitude <= 5f);
        Tools3WG.ShowMeThatFuckingCanvas(ScorePanel, true, 0f, 1f);
        yield return new WaitForSeconds(1f);
        distance = Vector3.Distance(TargetCenter.position, Carrb.transform.position);
        // Closer landings score more: a distance of 11.5 gives 60, shown as 4800, while far
        // landings clamp to 2, shown as 160.
        int intscore = Mathf.RoundToInt(71.5f - distance);
        intscore = Mathf.Clamp(intscore, 2, 500000);
        FindObjectOfType<GameResult>().DisplayScore(intscore * 80);
        // Opens the next level's entry, if still locked, before advancing SelectedLevel, so the
        // save below records it.
        if (GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel + 1] < 0)
            GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel + 1] = 0;
        GlobalsSingleton.Instance.SelectedLevel++;
        GlobalsSingleton.Instance.SaveProgress();
        Tools3WG.ShowMeThatFuckingCanvas(ContinuePanel, true, 2f, 1f);
    }
}
