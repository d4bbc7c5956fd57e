/*
 * Implements SocialInterface for play without any social platform signed in. Queries return empty
 * answers: null lists, -1 indexes, false for IIsLogin and LoginType_None. Most actions only write
 * a debug log. The class is reached through a lazily created singleton, and the self info it
 * returns is one fixed TFB_SelfInfo created with the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoneSocialMgr : IGameReStart, SocialInterface
{
    private static NoneSocialMgr s_Instance;
    public static NoneSocialMgr Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new NoneSocialMgr();
            return s_Instance;
        }
    }

    #region OJ社群全開
    /// <summary>
    /// A single default TFB_SelfInfo is returned by ISelf_Info, and nothing in this class fills it.
    /// </summary>
    TFB_SelfInfo nonSelfInfo = new TFB_SelfInfo();    

    public void GameReStart()
    {
    }

    #region ??/offline
    public TFB_SelfInfo ISelf_Info { get { return nonSelfInfo; } }
    /// <summary>
    /// Callers get null from these friend lists and the dictionary, not empty collections.
    /// </summary>
    public TFB_FriendInfo[] IFriend_Info { get { return null; } }
    public TFB_FriendInfo[] IFriendInvite_Info { get { return null; } }
    public TFB_FriendInfo[] IFriendInApp_Info { get { return null; } }
    public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info { get { return null; } }
    public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic { get { return null; } }
    #endregion

    #region offline and hf
    /// <summary>login by social</summary>
    /// <param name="aLogin">The after login something</param>
    public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
    {
        eLoginType _eLoginType = eLoginType.LoginType_None;

        // The saved system file decides the login type: RoleID when it records that binding, and
        // None otherwise, including when SystemFile is null.
        if(Main.SystemFile != null && Main.SystemFile.CommunityBind == eLoginType.LoginType_RoleID )
            _eLoginType = eLoginType.LoginType_RoleID;

        aLogin.Invoke(_eLoginType);
    }

    /// <summary>login by social</summary>
    /// <param name="aDosomething">The do something after social login</param>
    public void ISocialLogin(Action aDosomething)
    {
        // The action runs at once, since there is no platform login to wait for.
        aDosomething.Invoke();
    }

    /// <summary>bind social</summary>
    public void IBind()
    {
        Debug.Log("Which social platform do you want to bind?");
    }

    public bool IIsLogin { get { return false; } }

    public eLoginType ILoginType { get { return eLoginType.LoginType_None; } }

    #endregion

    #region offical
    /// <summary>Post by social</summary>
    /// <param name="parms">The parms</param>
    public void IPost(int sourceUI, params object[] parms)
    {
        Debug.Log("No Login Social platform, can't post");
    }

    /// <summary>get all social Invite Friends</summary>
    public void IGetInviteFriends()
    {
        Debug.Log("No Login Social platform, can't get Invite Friends");
    }

    /// <summary>invite to social friends</summary>
    public void IInviteFriends(params object[] parms)
    {
        Debug.Log("No Login Social platform, can't Invite Friends");
    }

    /// <summary>get all social FriendPlayGOD</summary>
    public void IGetFriendPlayGOD()
    {
        Debug.Log("No Login Social platform, can't get InApp Friends");
    }

    public int IGetInviteInfoIndex(string invID)
    {
        Debug.Log("No Login Social platform, can't Get Invite Friends Index(-1)");
        // -1 tells callers that no friend entry was found.
        return -1;
    }

    public int IGetInAppInfoIndex(long ID)
    {
        Debug.Log("No Login Social platform, can't Get InApp Friends Index(-1)");
        return -1;
    }

    public void IDelInAppFriends_NotInRank(long[] IDs)
    {
        Debug.Log("No Login Social platform, delete inApp Friends Data...?");
    }

    public void IGetInAppFriendsAvatar(Action callBack)
    {
        // Only logs; callBack is not invoked here.
        Debug.Log("No Login Social platform, get inApp avatar..?");
    }

    public void IGetAppRequest()
    {
        Debug.Log("No Login Social platform, get who invite Friend..?");
    }

    public void IRelease_WhoInviteFriendData()
    {
        Debug.Log("No Login Social platform, Release Who Invite Success");
    }
    #endregion

    #endregion

}
