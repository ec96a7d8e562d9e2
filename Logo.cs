/*
 * Plays the menu logo's entrance as a chain of iTween callbacks: the logo pops in, then the two
 * stars pop in one after the other, then the logo keeps pulsing. Start records each object's scale
 * and collapses it to zero so the tweens can grow it back. A separate tween spins the black star
 * forever.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {
    public GameObject star1;
    public GameObject star2;
    public GameObject blackStar;

    private Vector3 oldLogoScale;
    private Vector3 oldStar1Scale;
    private Vector3 oldStar2Scale;

    /// <summary>
    /// Scales are stored before being zeroed, because the entrance tweens restore exactly these
    /// stored values.
    /// </summary>
    void Start(){
        oldStar1Scale = star1.transform.localScale;
        oldStar2Scale = star2.transform.localScale;

        star1.transform.localScale = new Vector3(0, 0, 1);
        star2.transform.localScale = new Vector3(0, 0, 1);
        star1.SetActive(false);
        star2.SetActive(false);

        oldLogoScale = gameObject.transform.localScale;

        gameObject.transform.localScale = new Vector3(0, 0, 1);

        EntraceLogo();
    }

    /// <summary>
    /// The logo grows back after a 0.2 s delay over 0.8 s and then calls EntraceStars on this
    /// object. Meanwhile the black star turns 360 degrees every 5 s in a linear loop, starting
    /// after 0.5 s.
    /// </summary>
    void EntraceLogo(){
        Hashtable hash = new Hashtable();
        hash.Add("x", oldLogoScale.x);
        hash.Add("y", oldLogoScale.y);
        hash.Add("easetype", iTween.EaseType.easeOutElastic);
        hash.Add("delay", 0.2f);
        hash.Add("time", 0.8f);
        hash.Add("oncomplete", "EntraceStars");
        hash.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(gameObject, hash);

        Hashtable hash2 = new Hashtable();
        hash2.Add("z", 360);
        hash2.Add("delay", 0.5f);
        hash2.Add("looptype", iTween.LoopType.loop);
        hash2.Add("easetype", iTween.EaseType.linear);
        hash2.Add("time", 5f);
        iTween.RotateAdd(blackStar, hash2);
    }

    /// <summary>
    /// Star1 grows at once and star2 after 0.6 s. TweenLogo is chained to star2's tween, so it
    /// begins about 1.1 s after this call.
    /// </summary>
    void EntraceStars(){
        star1.SetActive(true);
        star2.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("x", oldStar1Scale.x);
        hash.Add("y", oldStar1Scale.y);
        hash.Add("easetype", iTween.EaseType.easeOutBack);
        hash.Add("time", 0.5f);
        iTween.ScaleTo(star1, hash);

        Hashtable hash2 = new Hashtable();
        hash2.Add("x", oldStar2Scale.x);
        hash2.Add("y", oldStar2Scale.y);
        hash2.Add("delay", 0.6f);
        hash2.Add("easetype", iTween.EaseType.easeOutBack);
        hash2.Add("time", 0.5f);
        hash2.Add("oncomplete", "TweenLogo");
        hash2.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(star2, hash2);
    }

    /// <summary>
    /// Ping-pongs the logo between its full scale and 0.05 smaller, one second each way, without
    /// end.
    /// </summary>
    void TweenLogo(){
        Hashtable hash = new Hashtable();
        hash.Add("x", oldLogoScale .x - 0.05f);
        hash.Add("y", oldLogoScale .y - 0.05f);
        hash.Add("looptype", iTween.LoopType.pingPong);
        hash.Add("easetype", iTween.EaseType.easeInOutBack);
        hash.Add("time", 1f);
        iTween.ScaleTo(gameObject, hash);
    }
}
