/*
 * Handles Google Play Games sign-in through Unity's Social API. Awake sets up the platform with
 * saved games and makes it the backend for Social, and Start attempts sign-in. The other methods
 * check the signed-in state before showing achievements or returning the user's name and picture.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GpgsManager : MonoBehaviour
{

    public static GpgsManager instance; // 구글 계정
    static Action<bool> pj;

    public bool is_gpgs_login // 로그인 여부
    {
        get { return Social.localUser.authenticated; }
    }

    private void Awake ()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }

    void Start ()
    {
        Login();        
    }

    public void Login() //인증받기
    {
        // A failed sign-in is only logged here; this callback does not retry it.
        Social.localUser.Authenticate((bool success) =>
        {
            if(!success)
            {
                Debug.Log("GPGS LOGIN FAIL");
            }
            return;
        });
    }

    public void Open_Gpgs_Achievement ()
    {
        // When signed out, this starts sign-in and returns without the UI, so achievements must be
        // requested again after sign-in succeeds.
        if(is_gpgs_login == false)
        {
            Login();
            return;
        }        
        Social.ShowAchievementsUI();
    }

    #region 구글 프로필 가져오는거
    public Texture2D GetImageGPGS() // 구글 유저 이미지
    {
        // Both getters return null while signed out.
        if (Social.localUser.authenticated) return Social.localUser.image;
        return null;
    }

    public string GetNameGPGS() // 구글 유저 이름
    {
        if (Social.localUser.authenticated) return Social.localUser.userName;
        return null;
    }
    #endregion
}
