// Stand-in for the Google Analytics plug-in, not the real service: it prints the screens it is told of.
// No network.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: screen " + title);
    }
}
