// Stand-in for the analytics service: it records the views registered instead of sending them.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
    static Analytics instance;
    public List<string> views = new List<string>();

    public static Analytics Instance()
    {
        if (instance == null) instance = new Analytics();
        return instance;
    }

    public void RegisterView(string name)
    {
        views.Add(name);
        Debug.Log("Analytics view: " + name);
    }
}
