// Stand-in for the RevMob ad SDK: it shows no ad and answers through the listener object's
// messages (received on load, displayed on show, closed on hide).
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
    void AdDidReceive(string revMobAdType);
    void AdDidFail(string revMobAdType);
    void AdDisplayed(string revMobAdType);
    void UserClickedInTheAd(string revMobAdType);
    void UserClosedTheAd(string revMobAdType);
    void InstallDidReceive(string message);
    void InstallDidFail(string message);
}

public class RevMob
{
    internal string listenerName;
    public Dictionary<string, string> appIds { get; private set; }

    public static RevMob Start(Dictionary<string, string> appIds, string listenerGameObject)
    {
        Debug.Log("RevMob started for " + listenerGameObject);
        return new RevMob { appIds = appIds, listenerName = listenerGameObject };
    }

    internal void Notify(string message)
    {
        GameObject listener = GameObject.Find(listenerName);
        if (listener != null) listener.SendMessage(message, "Fullscreen");
    }

    public RevMobFullscreen CreateFullscreen()
    {
        // AdDidReceive is sent at once, inside this call, while the RevMob SDK loads the
        // fullscreen ad in the background and reports it later.
        Notify("AdDidReceive");
        return new RevMobFullscreen { owner = this };
    }

    public void ShowFullscreen() { Notify("AdDisplayed"); }
}

public class RevMobFullscreen
{
    internal RevMob owner;
    public void Show() { owner.Notify("AdDisplayed"); }
    public void Hide() { owner.Notify("UserClosedTheAd"); }
}
