// Stand-in for the AppMetrica analytics SDK: each event prints with its parameters. Called members only.
using System;
using System.Collections;
using System.Linq;

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message) => Console.WriteLine("event " + message);

    public void ReportEvent(string message, Hashtable parameters) =>
        Console.WriteLine("event " + message + " " + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k])));
}
