/*
 * Shows a one-time tutorial overlay 3.5 seconds into the level. It freezes the game and the
 * character until the player taps, then restores time and starts the character walking. A static
 * flag limits it to one showing per run, until Reset is called.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour
{

    private static bool hasShown = false;

    public static void Reset()
    {
        hasShown = false;
    }

    /// <summary>
    /// Reading this property consumes the flag: the first read after Reset returns true and every
    /// later read returns false.
    /// </summary>
    private static bool needShow
    {
        get
        {
            if (!hasShown)
            {
                hasShown = true;
                return true;
            }

            return false;
        }
    }

    private Shader shaderNormal;
    private Shader shaderOutline;
    private int dedoID = -666;

    void Start()
    {
        // Hidden from the start, so nothing appears during the 3.5 second delay.
        renderer.enabled = false;

        shaderNormal = Shader.Find("Diffuse");
        shaderOutline = Shader.Find("Outlined/Diffuse");

        Invoke("Show", 3.5f);
    }

    void Show()
    {
        if (needShow)
        {
            InGameScene.Instance().personagem.TravaFSM();

            renderer.enabled = true;
            // A time scale of 0 stops physics and scaled time, but Update still runs each frame,
            // so the tap check below keeps working while the game is paused.
            Time.timeScale = 0;


        }
        else
        {
            // When the tutorial was already shown, Hide tears this object down at once and starts
            // the walk without pausing.
            Hide();
        }
    }

    void Hide()
    {
        
        // Time has to be restored before the character starts walking, or it would stay frozen.
        Time.timeScale = 1;
        Destroy(gameObject);
        InGameScene.Instance().personagem.StartWalk();
    }

    void Update()
    {

        if (renderer.enabled)
        {

            if (dedoID == -666)
            {
                // Claims the first finger touching the screen, if there is one. A finger already
                // down when the overlay appears counts as the tap.
                for (int i = 0; i < SimpleTouchManager.dedos.Count; i++)
                {
                    dedoID = SimpleTouchManager.dedos[i].id;
                    break;
                }
            }
            else
            {
                Dedo d = SimpleTouchManager.GetDedoByID(dedoID);
                if (d == null)
                {
                    // Hide runs once the claimed finger is gone, that is on release rather than on
                    // press.
                    Hide();
                }

            }

        }
    }

}
