/*
 * Opens a social-network profile by first trying the app's URL scheme and, if the game is not
 * paused within a second, opening the web address instead; `OnAccountVisited` is raised when the
 * game resumes afterwards. Each public Open method sets `_externalAppCalled` and starts the
 * `OpenSocialApp` coroutine. `OnApplicationPause` sets `_leftApp` on pause, and the coroutine
 * reads it after its wait. `_appVisiting` carries the account from the coroutine to the resume
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum SocialAccount {
    Facebook,
    Twitter,
    Instagram,
    Snapchat
}

public class SocialAccountsController : MonoSingleton<SocialAccountsController> {

    public delegate void SocialAccountEvent(SocialAccount account);
    /// <summary>
    /// Raised on the first resume after an Open call, with the account last passed to
    /// `OpenSocialApp`.
    /// </summary>
    public static event SocialAccountEvent OnAccountVisited;

    /// <summary>
    /// Set on any pause; `OpenSocialApp` reads and clears it to tell whether the app URL took the
    /// player out of the game.
    /// </summary>
    bool _leftApp = false;
    /// <summary>
    /// Cleared on the next resume, so a resume raises `OnAccountVisited` only after an Open call.
    /// </summary>
    bool _externalAppCalled = false;
    SocialAccount _appVisiting;

    [SerializeField] string _facebookPageName = string.Empty;
    /// <summary>
    /// Used only in the Facebook app URL; the web URL uses the page name or the caller's `userID`.
    /// </summary>
    [SerializeField] string _facebookPageID = string.Empty;
    [SerializeField] string _twitterUser = string.Empty;
    [SerializeField] string _instagramUser = string.Empty;
    [SerializeField] string _snapchatUser = string.Empty;

    IEnumerator OpenSocialApp (SocialAccount app = SocialAccount.Facebook, string userID = "") {

        string mobileURLScheme = string.Empty;
        string httpURL = string.Empty;
        string user = string.Empty;

        _appVisiting = app;

        switch (app) {
            case SocialAccount.Facebook:
                user = userID != string.Empty ? userID : _facebookPageName;
                // `userID` never reaches this URL, so the Facebook app link always targets
                // `_facebookPageID`.
                mobileURLScheme = "fb://profile/" + _facebookPageID;
                httpURL = "https://www.facebook.com/" + user;
                break;

            case SocialAccount.Twitter:
                user = userID != string.Empty ? userID : _twitterUser;
                mobileURLScheme = "twitter://user?screen_name=" + user;
                httpURL = "https://www.twitter.com/" + user;
                break;

            case SocialAccount.Instagram:
                user = userID != string.Empty ? userID : _instagramUser;
                mobileURLScheme = "instagram://user?username=" + user;
                httpURL = "https://www.instagram.com/" + user;
                break;

            case SocialAccount.Snapchat:
                user = userID != string.Empty ? userID : _snapchatUser;
                mobileURLScheme = "snapchat://add/" + user;
                httpURL = "http://snapchat.com/add/" + user;
                break;

            default:
                Debug.LogError("Error trying to open unknown" + this.name + " social app");
                break;
        }

        Application.OpenURL(mobileURLScheme);
        // If another app opened, the game has paused within this second and `_leftApp` is true;
        // clearing it lets the next call decide afresh.
        yield return new WaitForSeconds(1.0f);
        // FALL BACK TO THE WEB PAGE IF THE APP WAS NOT OPENED
        if (_leftApp) _leftApp = false;
        else Application.OpenURL(httpURL);
    }

    private void OnApplicationPause(bool isPaused) {
        if (isPaused){
            _leftApp = true;
        } else if (_externalAppCalled) {
            if (OnAccountVisited != null)
                OnAccountVisited(_appVisiting);
            _externalAppCalled = false;
        }       
    }

    public void OpenFacebook (string userID = "") {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Facebook, userID));
    }

    public void OpenInstagram (string userID = "") {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Instagram, userID));
    }

    public void OpenTwitter (string userID = "") {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Twitter, userID));
    }

    public void OpenSnapchat (string userID = "") {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Snapchat, userID));
    }
}
