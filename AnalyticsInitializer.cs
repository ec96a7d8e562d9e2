/*
 * Registers the "Start Game" analytics view 0.2 seconds after Start.
 */
using UnityEngine;

public class AnalyticsInitializer : MonoBehaviour {

	void Start () {

        Invoke("Init",.2f);
    }

    private void Init()
    {
        Analytics.Instance().RegisterView("Start Game");

    }
}
