/*
 * Carries one landing request kind to the listener, with an optional payload. Each constructor
 * sets only the request plus either Data or User, leaving the other field null.
 */
using UnityEngine;

public class LandingScreenEventArgs : System.EventArgs {
    public enum RequestTypes { UpdateScreenName,Register,RegisterNoName,RegisterInvalidName,UpdateAvatar, GetDailyReward, ClaimReward, ShowDashboard, FacebookLogin, MigrateFB }
    public RequestTypes RequestType;
    public JSONObject Data;
    public HTUser User;
    public LandingScreenEventArgs(RequestTypes _request)
    {
        RequestType = _request;
    }
    public LandingScreenEventArgs(RequestTypes _request, JSONObject _data){
        RequestType = _request;
        Data = _data;
    }
    public LandingScreenEventArgs(RequestTypes _request, HTUser _user)
    {
        RequestType = _request;
        User = _user;
    }
}
