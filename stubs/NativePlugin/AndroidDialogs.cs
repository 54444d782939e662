// Stand-in for the Android native plugin's dialogs: AndroidMessage (an OK message box) and
// AndroidRateUsPopUp (rate / later / no). Nothing is drawn; each dialog is answered on the next
// frame as by a player who closes it, dispatching "complete", and then goes away.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult
{
    RATED,
    DECLINED,
    CLOSED
}

public class AndroidMessage : EventDispatcher
{
    /// <summary>
    /// "title: message" of every message box opened, oldest first.
    /// </summary>
    public static readonly List<string> Shown = new List<string>();

    public string title;
    public string message;

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage popup = new GameObject("AndroidMessage").AddComponent<AndroidMessage>();
        popup.title = title;
        popup.message = message;
        Shown.Add(title + ": " + message);
        Debug.Log("AndroidMessage " + title + ": " + message);
        popup.StartCoroutine(popup.Close());
        return popup;
    }

    private IEnumerator Close()
    {
        yield return null;
        dispatch("complete");
        Destroy(gameObject);
    }
}

public class AndroidRateUsPopUp : EventDispatcher
{
    public string title;
    public string message;
    public string url;
    public string yes;
    public string later;
    public string no;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        AndroidRateUsPopUp popup = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
        popup.title = title;
        popup.message = message;
        popup.url = url;
        popup.yes = yes;
        popup.later = later;
        popup.no = no;
        popup.StartCoroutine(popup.Close());
        return popup;
    }

    // The answer is the AndroidDialogResult as an int.
    private IEnumerator Close()
    {
        yield return null;
        dispatch("complete", (int)AndroidDialogResult.CLOSED);
        Destroy(gameObject);
    }
}
