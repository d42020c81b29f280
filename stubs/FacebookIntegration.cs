// Stand-in for the Facebook analytics SDK: a screen change is printed, not sent.
using UnityEngine;

public static class FacebookIntegration
{
    public static void ScreenChange(string name) => Debug.Log("Analytics: screen " + name);
}
