// Stand-in for the game's native platform plug-in (the Android/iOS side behind ApiManager). It
// answers as a plain stand-in: the installed app's version code is a setting, and an alert is kept
// and written to standard output instead of showing a native dialog.
using System;
using System.Collections.Generic;

public static class NativeBridge
{
    /// <summary>The installed app's version code.</summary>
    public static int VersionCode = 1;

    /// <summary>The alerts shown so far (the NewVersionNotice JSON the game sent), oldest first.</summary>
    public static readonly List<string> Alerts = new List<string>();

    public static int GetVersionCode()
    {
        return VersionCode;
    }

    public static void Alert(string json)
    {
        Alerts.Add(json);
        Console.WriteLine("[native alert] " + json);
    }

    public static void FacebookLogin() { }

    public static void FacebookShare() { }

    public static void FacebookUser(string facebookId) { }

    public static void FacebookImage(string facebookId) { }

    public static void PayInApp(string buyKey) { }

    public static void StoreEval() { }

    public static void SentEmail(string address, string subject, string content) { }
}
