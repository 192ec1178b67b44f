/*
 * Shows the piggy bank's fill level as an orb. UpdateStatus, run at Start, classifies the user's
 * piggy balance as empty, partial or full, and the Status setter switches the blue, cloud and red
 * effects to match. ShowIntro shows an explanation for five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using DG.Tweening;
using PRIVORA.Data;

public class OrbWidget : MonoBehaviour
{
    public GameObject EffectBlue;
    public GameObject EffectRed;
    public GameObject Explanation;
    public GameObject EffectBlueCloud;

    public enum StatusType
    {
        EMPTY,
        MIDDLE,
        FULL,
    }

    private StatusType _Status;

    public StatusType Status
    {
        get
        {
            return _Status;
        }
        set
        {
            switch (value)
            {
                case StatusType.EMPTY:
                    EffectBlue.SetActive(true);
                    EffectBlueCloud.SetActive(false);
                    EffectRed.SetActive(false);
                    break;
                
                case StatusType.MIDDLE:
                    EffectBlue.SetActive(true);
                    EffectBlueCloud.SetActive(true);
                    EffectRed.SetActive(false);
                    break;

                case StatusType.FULL:
                    EffectBlue.SetActive(false);
                    EffectBlueCloud.SetActive(false);
                    EffectRed.SetActive(true);
                    break;
            }
        }
    }

    public void UpdateStatus()
    {
        // With no piggy data the effects keep their current state.
        if (UserInfoManager.Piggy == null)
        {
            return;
        }
        // Reaching EndGauge counts as full: with EndGauge 100, a balance of 100 or more is FULL
        // and 60 is MIDDLE.
        if (UserInfoManager.Piggy.Balance == 0)
        {
            Status = StatusType.EMPTY;
        }
        else if (UserInfoManager.Piggy.EndGauge <= UserInfoManager.Piggy.Balance)
        {
            Status = StatusType.FULL;
        }
        else
        {
            Status = StatusType.MIDDLE;
        }
    }

    void Start()
    {
        UpdateStatus();
    }

    public void ShowIntro()
    {
        Explanation.SetActive(true);
        
        // The timer is tied to this GameObject, so it is disposed if the object is destroyed
        // before the five seconds pass.
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            Explanation.SetActive(false);
        }).AddTo(gameObject);
    }
}
