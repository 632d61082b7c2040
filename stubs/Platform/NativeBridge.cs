// Stand-in for the game's native platform plug-in (the Android/iOS side behind ApiManager, with the
// Facebook SDK, the store's billing, mail and store rating). It answers as a plain stand-in: the
// installed app's version code is a setting; an alert, a share, a mail and a rating request are kept
// and written to standard output; sign-in always succeeds with an id made once per run; there
// are no friends' profiles or pictures; a purchase answers unpaid unless a test sets Paid. Answers
// reach the game as the plug-in sends them, with UnitySendMessage(object, method, text): at the
// next frame, to the named object's method.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeBridge
{
    /// <summary>The installed app's version code.</summary>
    public static int VersionCode = 1;

    /// <summary>The object that receives the plug-in's answers.</summary>
    public const string Receiver = "GameManager";

    /// <summary>The alerts shown so far (the NewVersionNotice JSON the game sent), oldest first.</summary>
    public static readonly List<string> Alerts = new List<string>();

    /// <summary>Shares, mails and store-rating requests, oldest first, as "share", "mail to|subject|content", "rate".</summary>
    public static readonly List<string> Requests = new List<string>();

    /// <summary>Whether the store completes a purchase. Only a test sets it; the store answers unpaid otherwise.</summary>
    public static bool Paid;

    static readonly Queue<string[]> sAnswers = new Queue<string[]>();
    static string sFacebookId;

    static NativeBridge()
    {
        Engine.AfterUpdate += Deliver;
    }

    public static int GetVersionCode()
    {
        return VersionCode;
    }

    public static void Alert(string json)
    {
        Alerts.Add(json);
        Console.WriteLine("[native alert] " + json);
    }

    /// <summary>Signs in: answers OnFacebookLogin with the player's Facebook id.</summary>
    public static void FacebookLogin()
    {
        if (sFacebookId == null) sFacebookId = "10" + new System.Random().Next(100000000, 999999999);
        UnitySendMessage(Receiver, "OnFacebookLogin", sFacebookId);
    }

    public static void FacebookShare()
    {
        Request("share");
    }

    /// <summary>Holds no friends' profiles: the request goes unanswered.</summary>
    public static void FacebookUser(string facebookId) { }

    /// <summary>Holds no pictures: the request goes unanswered.</summary>
    public static void FacebookImage(string facebookId) { }

    /// <summary>Answers OnPaySuccess or OnPayFailed with the product's buy key.</summary>
    public static void PayInApp(string buyKey)
    {
        UnitySendMessage(Receiver, Paid ? "OnPaySuccess" : "OnPayFailed", buyKey);
    }

    public static void StoreEval()
    {
        Request("rate");
    }

    public static void SentEmail(string address, string subject, string content)
    {
        Request("mail " + address + "|" + subject + "|" + content);
    }

    static void Request(string request)
    {
        Requests.Add(request);
        Console.WriteLine("[native] " + request);
    }

    static void UnitySendMessage(string objectName, string methodName, string message)
    {
        sAnswers.Enqueue(new[] { objectName, methodName, message });
    }

    static void Deliver()
    {
        int count = sAnswers.Count;
        for (int i = 0; i < count; i++)
        {
            string[] answer = sAnswers.Dequeue();
            GameObject receiver = GameObject.Find(answer[0]);
            if (receiver != null) receiver.SendMessage(answer[1], answer[2], SendMessageOptions.DontRequireReceiver);
        }
    }
}
