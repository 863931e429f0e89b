/*
 * Static helpers that pick objects by distance band from a reference object, measure paths of
 * child transforms, format times, and show or hide UI canvas groups. Fades and scales run as
 * DOTween tweens, so their end state lands after the call returns, while the non-fade branches
 * apply it at once. Two static flags are shared by every call to the scaling show method so
 * overlapping pop animations do not restart.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;


public static class Tools3WG
{
    
    /// <summary>
    /// Shared by all calls: true while the shrink or the grow tween of the scaling show method
    /// runs, cleared by that tween's OnComplete.
    /// </summary>
    public static bool isScalingCanvasFromGameObjectDown = false;
    public static bool isScalingCanvasFromGameObjectUp = false;
    /// <summary>
    /// Keeps objects whose distance from me lies strictly between range.x and range.y and returns
    /// one at random, or null if none qualify; with range (5,20) and distances 3, 10, 15 it picks
    /// the 10 or 15 object. The int Random.Range excludes its max, so indices run 0 to Count - 1.
    /// </summary>
    public static GameObject FindRandomRange(GameObject me, List<GameObject> listeObjects, Vector2 range)
    {
        List<GameObject> inRange = new List<GameObject>();
        foreach (GameObject go in listeObjects)
        {

            if (Vector3.Distance(me.transform.position, go.transform.position) > range.x && Vector3.Distance(me.transform.position, go.transform.position) < range.y)
            {
                inRange.Add(go);
            }
        }
        if (inRange.Count == 0)
        {
            return null;
        }
        else
        {
            return inRange[UnityEngine.Random.Range(0, inRange.Count)];
        }
    }

    /// <summary>
    /// The array overloads copy into a list and reuse the list versions.
    /// </summary>
    public static GameObject FindRandomRange(GameObject me, GameObject[] listeObjects, Vector2 range)
    {
        return FindRandomRange(me, new List<GameObject>(listeObjects), range);
    }

    /// <summary>
    /// minDist starts at range.y, so the upper bound and the running minimum are one test; with
    /// range (5,20) and distances 3, 10, 15 the result is the 10 object, and on ties the first in
    /// the list stays.
    /// </summary>
    public static GameObject FindNearestRange(GameObject me, List<GameObject> listeObjects, Vector2 range)
    {
        GameObject nearest = null;
        float minDist = range.y;
        foreach (GameObject go in listeObjects)
        {
                if (Vector3.Distance(me.transform.position, go.transform.position) > range.x && Vector3.Distance(me.transform.position, go.transform.position) < minDist)
                {
                    minDist = Vector3.Distance(me.transform.position, go.transform.position);
                    nearest = go;
                }
        }
        return nearest;
    }

    public static GameObject FindNearestRange(GameObject me, GameObject[] listeObjects, Vector2 range)
    {
        return FindNearestRange(me, new List<GameObject>(listeObjects), range);
    }

    /// <summary>
    /// Mirror of the nearest search: maxDist starts at range.x and rises with each farther match
    /// under range.y, so distances 3, 10, 15 in range (5,20) give the 15 object.
    /// </summary>
    public static GameObject FindFarestRange(GameObject me, List<GameObject> listeObjects, Vector2 range)
    {
        GameObject farthest = null;
        float maxDist = range.x;
        foreach (GameObject go in listeObjects)
        {
            if (Vector3.Distance(me.transform.position, go.transform.position) > maxDist && Vector3.Distance(me.transform.position, go.transform.position) < range.y)
            {
                maxDist = Vector3.Distance(me.transform.position, go.transform.position);
                farthest = go;
            }
        }
        return farthest;
    }

    public static GameObject FindFarestRange(GameObject me, GameObject[] listeObjects, Vector2 range)
    {
        return FindFarestRange(me, new List<GameObject>(listeObjects), range);
    }

    /// <summary>
    /// Enumerating a Transform yields only direct children in sibling order, not grandchildren.
    /// </summary>
    public static List<Transform> GetListOfChildren(Transform pathgo)
    {
        List<Transform> listchildren = new List<Transform>();
        foreach (Transform t in pathgo)
        {
            listchildren.Add(t);

        }
        return listchildren;
    }

    /// <summary>
    /// Sums consecutive segments: points (0,0,0), (3,4,0), (3,4,12) give 5 + 12 = 17; fewer than
    /// two points give 0.
    /// </summary>
    public static float PathPointDistance(List<Transform> LT)
    {
        float distance = 0;
        for (int i = 0; i < LT.Count - 1; i++)
        {
            distance += Vector3.Distance(LT[i].transform.position, LT[i + 1].transform.position);
        }
        return distance;
    }

    /// <summary>
    /// Equals CurrentValue / MaxValue as a 0..1 fraction, e.g. 50 of 200 gives 0.25; a MaxValue of
    /// 0 gives infinity or NaN under float rules, not an exception.
    /// </summary>
    public static float PercentToDisplay(float MaxValue, float CurrentValue)
    {
        float currentPercentage = (CurrentValue * 100 / MaxValue) / 100;
        return currentPercentage;
    }

    /// <summary>
    /// With fading, input turns on only after the delayed fade finishes; without it, alpha and
    /// input switch at once and delay and duration are unused.
    /// </summary>
    public static void ShowMeThatFuckingCanvas(CanvasGroup Cg, bool ShouldFade,float delay = 0.25f, float duration = 0.5f)
    {
        if (ShouldFade)
        {
            Cg.DOFade(1, duration).OnComplete(() =>
            {
                Cg.interactable = true;
                Cg.blocksRaycasts = true;
            }).SetDelay(delay);
        }
        else
        {
            Cg.alpha = 1;
            Cg.interactable = true;
            Cg.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Input is turned off right away in both branches, so the canvas stops taking clicks while
    /// still fading out.
    /// </summary>
    public static void HideMeThatFuckingCanvas(CanvasGroup Cg, bool ShouldFade, float delay = 0.25F, float duration = 0.5F)
    {
        if (ShouldFade)
        {
           Cg.DOFade(0, duration).OnComplete(() =>
           {
               Cg.interactable = false;
               Cg.blocksRaycasts = false;
           }).SetDelay(delay);
        }
        else
        {
            Cg.alpha = 0;
        }
        Cg.interactable = false;
        Cg.blocksRaycasts = false;
	}
	
	/// <summary>
	/// With scaling, the canvas shrinks to half its current x scale in 0.1 s, then grows back over
	/// 0.75 s after a 0.1 s delay; the shared flags block a new shrink while either tween runs and
	/// a new grow while one runs. Input is enabled before the fade ends.
	/// </summary>
	public static void ShowMeCanvasFromGameObject(GameObject go, bool ShouldFade, bool ShouldScale)
    {
        CanvasGroup Cg = go.GetComponent<CanvasGroup>();
        float initialsize = Cg.transform.localScale.x;
        RectTransform rf = Cg.GetComponent<RectTransform>();
        if (ShouldScale ==true){
            if (!isScalingCanvasFromGameObjectDown && ! isScalingCanvasFromGameObjectUp){
                isScalingCanvasFromGameObjectDown = true;

                rf.DOScale(new Vector3(initialsize / 2, initialsize / 2, initialsize / 2), 0.1f).OnComplete(
                    () =>
                    {
                        isScalingCanvasFromGameObjectDown = false;
                    });

            }
            if (!isScalingCanvasFromGameObjectUp)
            {
                isScalingCanvasFromGameObjectUp = true;
                rf.DOScale(new Vector3(initialsize, initialsize, initialsize), 0.75f).SetDelay(0.1f).OnComplete(
                () =>
                {
                    isScalingCanvasFromGameObjectUp = false;
                });

            }
        }

        if (ShouldFade)
        { 
            Cg.DOFade(1, 0.55f).SetDelay(0.05f);
        }
        else
        {
            Cg.alpha = 1;
        }
        Cg.interactable = true;
        Cg.blocksRaycasts = true;


    }

    /// <summary>
    /// Works in hundredths: 125.7 gives d = 12570, minutes = 12570 / 6000 = 2, seconds = 570 / 100
    /// = 5, shown as 02:05 with fractions dropped.
    /// </summary>
    public static string FormatSeconds(float elapsed)
    {
        int d = (int)(elapsed * 100.0f);
        int minutes = d / (60 * 100);
        int seconds = (d % (60 * 100)) / 100;
        return String.Format("{00:00}:{01:00}", minutes, seconds);
    }


    /// <summary>
    /// TimeSpan.Minutes drops whole hours, so 3700 s shows 01:40:000, while 65.25 gives 01:05:250;
    /// zero or negative input returns early.
    /// </summary>
    public static string FormatSecondToMs(float elapsed)
    {
        if (elapsed <= 0) { return "00:00:000"; }
        TimeSpan t = TimeSpan.FromSeconds(elapsed);
        return string.Format("{0:D2}:{1:D2}:{2:D3}",
                        t.Minutes,
                        t.Seconds,
                        t.Milliseconds
                        );
    }

    /// <summary>
    /// Fade length is fixed at 0.55 s with no delay, and input is disabled immediately.
    /// </summary>
    public static void HideMeCanvasFromGameObject(GameObject go, bool ShouldFade)
    {
        CanvasGroup Cg = go.GetComponent<CanvasGroup>();
        if (ShouldFade)
        {
           Cg.DOFade(0, 0.55f);
        }
        else
        {
            Cg.alpha = 0;
        }
        Cg.interactable = false;
		Cg.blocksRaycasts = false;
	}
	
	
	
	/// <summary>
	/// Fades in after showDelay, holds for showTime once fully visible, then fades out over 0.55 s;
	/// a null group does nothing.
	/// </summary>
	public static void ShowThenHideCanvasGroup(CanvasGroup cg, float showTime, float showDelay = 0)
    {
        if (cg != null)
        {
            cg.DOFade(1, 0.55f).SetDelay(showDelay).OnComplete(() =>
            {
                cg.DOFade(0, 0.55f).SetDelay(showTime);
            });


        }
    }
    /// <summary>
    /// Same sequence, but the fade-in lasts appearDuration; the fade-out stays 0.55 s.
    /// </summary>
    public static void ShowThenHideCanvasGroup(CanvasGroup cg, float showTime,float appearDuration, float showDelay = 0)
    {
        if (cg != null)
        {
            cg.DOFade(1, appearDuration).SetDelay(showDelay).OnComplete(() =>
            {
                cg.DOFade(0, 0.55f).SetDelay(showTime);
            });


        }
    }

    public static CanvasGroup GetCanvasFromGameObject(GameObject go)
    {
        if (go == null){
            return null;
        }
        return go.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// GameObject.Find matches by name and finds only active objects; no match returns null.
    /// </summary>
    public static CanvasGroup GetCanvasFromGameObject(string goName)
    {
        GameObject go = GameObject.Find(goName);
        if (go == null)
        {
            return null;
        }
        return go.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Looks up a name or path below the given object; null for a null parent or a missing child.
    /// </summary>
    public static GameObject FindChildFromGameObject(GameObject go, string childName)
    {
        if (go== null){
            return null;
        }
        if (go.transform.FindChild(childName) == null)
        {
            return null;
        }

        return go.transform.FindChild(childName).gameObject;
    }

    /// <summary>
    /// The named child must exist, as only the parent is checked for null; the two getters below
    /// share this rule.
    /// </summary>
    public static Button GetButtonFromChildGameObject(GameObject go, string childName)
    {
        if (go == null)
        {
            return null;
        }
        return go.transform.FindChild(childName).GetComponent<Button>();
    }

    public static Text GetTextFromChildGameObject(GameObject go, string childName)
    {
        if (go == null)
        {
            return null;
        }
        return go.transform.FindChild(childName).GetComponent<Text>();
    }

    public static Image GetImageFromChildGameObject(GameObject go, string childName)
    {
        if (go == null)
        {
            return null;
        }
        return go.transform.FindChild(childName).GetComponent<Image>();
    }
    /// <summary>
    /// Deactivates each listed object; every entry must be non-null.
    /// </summary>
    public static void HideAllGameObjects(GameObject[] objlist)
    {
        foreach (GameObject go in objlist)
        {
            go.SetActive(false);

        }
        objlist = null;
    }

    public static void ShowAllGameObjects(GameObject[] objlist)
    {
        foreach (GameObject go in objlist)
        {
            go.SetActive(true);

        }
        objlist = null;
    }

    /// <summary>
    /// Hides every group instantly with no tween, switching off alpha, interaction and raycast
    /// blocking together.
    /// </summary>
    public static void HideAllCg(CanvasGroup[] objlist)
    {
        foreach (CanvasGroup go in objlist)
        {
            go.alpha = 0;
            go.interactable = false;
            go.blocksRaycasts = false;

        }
        objlist = null;
    }

    /// <summary>
    /// Clears runtime listeners first so repeated calls replace the handler instead of stacking;
    /// args is captured and passed on each click, and a null button is ignored.
    /// </summary>
    public static void AssignButtonAction(Button bt, UnityAction<object> action,object args = null)
    {
        if (bt==null)
        {
            return;
        }
        bt.onClick.RemoveAllListeners();
        bt.onClick.AddListener(() =>
        {
            if (args == null)
                action(args);
            else
                action(args);
        });
    }

    /// <summary>
    /// Each of these two setters changes one flag, leaving alpha untouched.
    /// </summary>
    public static void SetCanvasGroupRaycastable(CanvasGroup cg, bool interacts)
    {
        cg.blocksRaycasts = interacts;
    }

    public static void SetCanvasGroupInteraction(CanvasGroup cg, bool interacts)
    {
        cg.interactable = interacts;
    }

    /// <summary>
    /// A loses input at once and fades out over 0.55 s, then B fades in over 0.55 s and gains input
    /// only when fully visible, about 1.1 s in all.
    /// </summary>
    public static void HideThenShow(CanvasGroup cgA , CanvasGroup cgB)
    {
        cgA.interactable = false;
        cgA.blocksRaycasts = false;
        cgA.DOFade(0, 0.55f).OnComplete(()=>
        {
            cgB.DOFade(1, 0.55f).OnComplete(()=>
            {
                cgB.interactable =true;
                cgB.blocksRaycasts = true;
            });
        });
    }
}
