/*
 * Runs a timed splash sequence on its own GameObject: it attaches a SplashScreenSprite to show the
 * logo, then covers the screen with a one-pixel texture whose alpha is tweened through hold,
 * fade-in, wait and fade-out stages, and then may load another scene. Each stage in SetState
 * starts an iTween.ValueTo that reports alpha to OnUpdateColor and, on completion, calls
 * OnCompleteUpdateColor, which enters the nextState chosen by the previous stage. OnGUI reads
 * currentColor on every GUI pass, so the tween callbacks and the drawing share that field. A
 * separate scale tween enlarges the object while the sequence runs.
 */
using System.Collections;
using UnityEngine;
using LanlaTec;

namespace LanlaTec
{
    public class SplashScreen : MonoBehaviour
    {
        public Texture2D logo;
        private GameObject image;
        private Texture2D tex;

        /// <summary>
        /// Overlay colour at the start; exitColor is the colour the overlay fades to at the end.
        /// </summary>
        private Color enterColor = Color.black;
        private Color exitColor = Color.black;

        /// <summary>
        /// Starts as a multiplier; Start turns it into the absolute target scale.
        /// </summary>
        private float exitScale = 1.1f;
        /// <summary>
        /// Durations in seconds of the fade-in, wait and fade-out stages.
        /// </summary>
        private float enterTime = 1;
        private float waitTime = 2;
        private float exitTime = 0.8f;
        /// <summary>
        /// An empty string ends the sequence on the covered screen without loading a scene.
        /// </summary>
        public string sceneToLoad = "";

        /// <summary>
        /// Duration of the stage being tweened, set in SetState.
        /// </summary>
        private float time;

        private Color currentColor = Color.black;
        /// <summary>
        /// Stage entered when the current stage's tween completes.
        /// </summary>
        private STATE nextState = STATE.INITIAL;

        private STATE _state;

        private STATE state
        {
            get { return _state; }
            set
            {
                _state = value;
            }
        }

        void Start()
        {
            image = this.gameObject;            
            var splash = image.AddComponent<SplashScreenSprite>();
            // With pixelPerfect off, the sprite scales by view width / 480, so a 960-pixel-wide
            // view gives pixelScale 2 and doubles the logo.
            splash.pixelPerfect = false;
            splash.workingWidth = 480;
            splash.previewImage = logo;

            // Example: a starting x scale of 2 gives a target of 2.2, used on all three axes.
            exitScale = image.transform.localScale.x * exitScale;
            // Stays hidden through the INITIAL hold; the ENTER stage turns it on.
            image.renderer.enabled = false;
            // This 1x1 texture is recoloured in OnGUI and stretched over the whole screen.
            tex = new Texture2D(1, 1);

            currentColor = enterColor;
            SetState(STATE.INITIAL);

            Hashtable scaleHash = new Hashtable();
            // 1 + 2 + 0.8 = 3.8 s with the defaults, starting at once beside the 1 s INITIAL hold,
            // so the growth ends during the wait stage.
            scaleHash["time"] = enterTime + waitTime + exitTime;
            scaleHash["easetype"] = iTween.EaseType.easeOutSine;
            scaleHash["scale"] = new Vector3(exitScale, exitScale, exitScale);
            iTween.ScaleTo(image, scaleHash);
        }

        void OnGUI()
        {
            // During the INITIAL hold the overlay uses enterColor directly; later stages use the
            // alpha written by OnUpdateColor.
            if (state == STATE.INITIAL)
            {
                tex.SetPixel(0, 0, enterColor);
                // Apply uploads the changed pixel so the drawn texture shows the new colour.
                tex.Apply();
            }
            else
            {
                tex.SetPixel(0, 0, currentColor);
                tex.Apply();
            }
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
        }

        private void SetState(STATE newState)
        {
            state = newState;

            if (state == STATE.INITIAL)
            {

                // From and to are equal, so INITIAL holds the overlay at enterColor's alpha for 1
                // second before the logo appears.
                time = 1;
                nextState = STATE.ENTER;
                currentColor = enterColor;

                Hashtable colorTweenHash = new Hashtable();
                colorTweenHash["time"] = time;
                colorTweenHash["from"] = currentColor.a;
                colorTweenHash["to"] = currentColor.a;
                colorTweenHash["onupdate"] = "OnUpdateColor";
                colorTweenHash["onupdatetarget"] = this.gameObject;
                colorTweenHash["oncomplete"] = "OnCompleteUpdateColor";
                colorTweenHash["oncompletetarget"] = this.gameObject;
                iTween.ValueTo(this.gameObject, colorTweenHash);
            }
            else if (state == STATE.ENTER)
            {
                image.renderer.enabled = true;

                time = enterTime;
                nextState = STATE.WAIT;

                Hashtable colorTweenHash = new Hashtable();
                colorTweenHash["time"] = time;
                // Alpha 1 to 0 fades the overlay away, revealing the logo over enterTime seconds.
                colorTweenHash["from"] = 1f;
                colorTweenHash["to"] = 0f;
                colorTweenHash["onupdate"] = "OnUpdateColor";
                colorTweenHash["onupdatetarget"] = this.gameObject;
                colorTweenHash["oncomplete"] = "OnCompleteUpdateColor";
                colorTweenHash["oncompletetarget"] = this.gameObject;
                iTween.ValueTo(this.gameObject, colorTweenHash);
            }
            else if (state == STATE.WAIT)
            {
                time = waitTime;
                nextState = STATE.EXIT;
                // Switches to exitColor at alpha 0, so the wait keeps the logo fully visible and
                // the next fade covers it in the exit colour.
                currentColor = new Color(exitColor.r, exitColor.g, exitColor.b, 0);

                Hashtable colorTweenHash = new Hashtable();
                colorTweenHash["time"] = time;
                colorTweenHash["from"] = 0f;
                colorTweenHash["to"] = 0f;
                colorTweenHash["onupdate"] = "OnUpdateColor";
                colorTweenHash["onupdatetarget"] = this.gameObject;
                colorTweenHash["oncomplete"] = "OnCompleteUpdateColor";
                colorTweenHash["oncompletetarget"] = this.gameObject;
                iTween.ValueTo(this.gameObject, colorTweenHash);
            }
            else if (state == STATE.EXIT)
            {
                time = exitTime;
                nextState = STATE.LOADING;

                Hashtable colorTweenHash = new Hashtable();
                colorTweenHash["time"] = time;
                colorTweenHash["from"] = 0f;
                // Alpha 0 to 1 covers the logo with exitColor.
                colorTweenHash["to"] = 1f;
                colorTweenHash["onupdate"] = "OnUpdateColor";
                colorTweenHash["onupdatetarget"] = this.gameObject;
                colorTweenHash["oncomplete"] = "OnCompleteUpdateColor";
                colorTweenHash["oncompletetarget"] = this.gameObject;
                iTween.ValueTo(this.gameObject, colorTweenHash);
            }
            else if (state == STATE.LOADING)
            {
                // LOADING starts no tween, so the callback chain ends here.
                if (sceneToLoad != "")
                    Application.LoadLevel(sceneToLoad);
            }
        }

        /// <summary>
        /// Called by iTween on each update of a stage tween with the current alpha.
        /// </summary>
        private void OnUpdateColor(float alpha)
        {
            currentColor.a = alpha;
        }

        /// <summary>
        /// Chains the stages: each finished tween moves to the stage set by the previous SetState
        /// call.
        /// </summary>
        private void OnCompleteUpdateColor()
        {
            SetState(nextState);
        }

        /// <summary>
        /// The sequence order comes from nextState in SetState, not from these numeric values.
        /// </summary>
        private enum STATE
        {
            INITIAL = -1, ENTER = 0, WAIT = 1, EXIT = 2, LOADING = 3
        }
    }
}
