/*
 * Runs the lobby's message checks once, on the first Update. It may pop the level and weapon
 * dialogs, then walks a chain of ask-lives, send-lives and daily Facebook send dialogs. The type
 * field records the next stage of the chain; each dialog's close callback re-enters the chain, and
 * the arriving-requests event restarts it.
 */
using System;
using SH;
using UnityEngine;

public class LobbyInit : MonoBehaviour
{
    private bool isChecked = false;
    private FBMessageType type = FBMessageType.ask;

    void Update()
    {
        // Update does its work on a single frame; after that only callbacks drive the chain.
        if (isChecked) return;
        isChecked = true;

        if (SHDataShare.Instance.shouldPopWeapon)
        {
            PopNextLevel();
        }

        CheckMsgData();
    }

    void OnEnable()
    {
        SHLifeRequest.Instance.arrivedEvent += LifeRequestsArrivedCallback;
    }

    void OnDisable()
    {
        SHLifeRequest.Instance.arrivedEvent -= LifeRequestsArrivedCallback;
    }

    void LifeRequestsArrivedCallback()
    {
        // Arriving requests are handled only after the first check has run. Once the chain has
        // passed its ask and send checks, it restarts from the ask check; while it is still
        // running, closing its open dialog goes on to the rest.
        if (isChecked && FBMessageType.sendFB == type)
        {
            type = FBMessageType.ask;
            CheckMsgData();
        }
    }

    void PopNextLevel()
    {
        int stage = SHDataShare.Instance.stageIndex;
        int level = SHDataShare.Instance.levelIndex;
        int index = stage * PSConstant.levelsPerStage + level;
        SHUtility.PopSelectLevelDlg();
        SHUtility.PopWeaponDlg(PSConstant.allRecommendedGuns[index]);
        SHDataShare.Instance.shouldPopWeapon = false;
    }

    void SHMessageBoxDelegateCallback(SHButton button)
    {
        CheckMsgData();
    }

    bool CheckAskMsg()
    {
        // type moves on before the lookup, so when there are no ask users, CheckMsgData falls
        // straight through to the send check in the same call.
        type = FBMessageType.send;
        SHUserGame[] users = SHDataShare.Instance.getAskLivesUsers();
        if (null != users)
        {
            SHUtility.PopMissleMessageDlg(users, FBMessageType.ask, new SHMessageBoxDelegate(SHMessageBoxDelegateCallback));
            return true;
        }
        return false;
    }

    bool CheckSendMsg()
    {
        // After this the type is sendFB, so later CheckMsgData calls go straight to the daily
        // check.
        type = FBMessageType.sendFB;
        SHUserGame[] users = SHDataShare.Instance.getSendLiveUsers();
        if (null != users)
        {
            SHUtility.PopMissleMessageDlg(users, FBMessageType.send, new SHMessageBoxDelegate(SHMessageBoxDelegateCallback));
            return true;
        }
        return false;
    }

    static int lastDailyPopTime = 0;

    void CheckDailySend()
    {
        bool bind = (0 != PlayerPrefs.GetInt("kFacebookBind", 0));
        if (!bind) return;
        if (!DDFacebook.isSessionOpen()) return;

        int lastTime = PlayerPrefs.GetInt("kDailySent");
        int unixTime = (int)SHUtility.ConvertToUnixTimestamp(DateTime.Now);

        // Both the saved send time and this session's last pop must be at least dailySecs old; a
        // missing kDailySent reads as 0 and passes the first test.
        if (unixTime - lastTime >= SHConstant.dailySecs && unixTime - lastDailyPopTime >= SHConstant.dailySecs)
        {
            SHUserGame[] friends = SHFacebook.Instance.GetUsers();
            if (null != friends)
            {
                // lastDailyPopTime is static, so the limit holds across lobby reloads within a session.
                lastDailyPopTime = (int)SHUtility.ConvertToUnixTimestamp(DateTime.Now);
                SHUtility.PopMissleMessageDlg(friends, FBMessageType.sendFB, null);
            }
        }
        // Runs whenever Facebook is bound and the session is open, whether or not the dialog
        // popped.
        SHFacebook.Instance.UpdateFriends();
    }

    void CheckMsgData()
    {
        if (FBMessageType.ask == type)
        {
            if (CheckAskMsg())
            {
                return;
            }            
        }
        if (FBMessageType.send == type)
        {
            if (CheckSendMsg())
            {
                return;
            }
        }
        CheckDailySend();
    }
}
