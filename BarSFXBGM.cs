/*
 * Drives a horizontal slider for the saved music or sound-effect level by dragging it. Start turns
 * the saved value into a local x position between -6 and 0. While a finger holds the bar, Update
 * moves it with that finger and dispatches ON_MOVE every frame. When the finger lifts, Update
 * dispatches ON_COMPLETE. GetPorcentagem turns the position back into the 0 to 1 value, so
 * listeners can read it from those events.
 */
using UnityEngine;

public class BarSFXBGM : EventListener {

    public enum BAR_TYPE {SFX_BAR,BGM_BAR}
    public const string ON_MOVE = "ON_MOVE";
    public const string ON_COMPLETE = "ON_COMPLETE";

    public BAR_TYPE type;

    private Camera cam;
    private Vector3 initialPos;
    private Vector3 initialDedoPos;
    private int dedoID;

    public AudioClip somClick;

    void Start()
    {
        cam = Camera.mainCamera;
        // -666 is the sentinel for "no finger is dragging this bar"; Update checks for it to
        // choose between dragging and looking for a new touch.
        dedoID = -666;

        if (type == BAR_TYPE.BGM_BAR)
        {
            float f = Save.Instance().GetBGMValue();
            // Maps the saved value onto x = value * 6 - 6, so 0 gives -6, 1 gives 0 and 0.5 gives
            // -3.
            f *= 6;
            f -= 6;
            transform.localPosition = new Vector3(f, transform.localPosition.y, transform.localPosition.z);
        }

        if ( type == BAR_TYPE.SFX_BAR )
        {
            float f = Save.Instance().GetSFXValue();
            f *= 6;
            f -= 6;
            transform.localPosition = new Vector3(f, transform.localPosition.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Inverse of the mapping in Start: x = -3 gives (-3 + 6) / 6 = 0.5. The result stays within 0
    /// to 1 only because Update clamps x to [-6, 0].
    /// </summary>
    public float GetPorcentagem()
    {
        float valor = transform.localPosition.x + 6;

        float porcentagem = valor/6;

        return porcentagem;
    }

    void Update()
    {

	    if (Input.GetKeyDown(KeyCode.A))
	    {
            Debug.Log("pos:" + transform.localPosition.x);
	    }

        if (dedoID != -666)
        {
            Dedo d = SimpleTouchManager.GetDedoByID(dedoID);
            // A null finger means the tracked touch has ended, so the drag is over and the
            // sentinel is restored before the completion event.
            if (d == null)
            {
                dedoID = -666;

                if (type == BAR_TYPE.SFX_BAR)
                {
                    SoundManager.Instance().PlaySFX("Next 01");
                }
                    
                DispatchEvent(new ReloadEvent(ON_COMPLETE));
                return;
            }
            Vector3 current = cam.ScreenToWorldPoint(d.position);

            // The drag offset is measured in world units from where the finger first touched, not
            // from the bar's centre, so the bar does not jump under the finger.
            Vector3 initial = cam.ScreenToWorldPoint(initialDedoPos);

            float valueX = current.x - initial.x;

            float valorFinal = initialPos.x + valueX;

            // Keeps x inside the range that Start and GetPorcentagem assume.
            valorFinal = Mathf.Clamp(valorFinal,-6,0);

            transform.localPosition = new Vector3(valorFinal,initialPos.y,initialPos.z);

            DispatchEvent(new ReloadEvent(ON_MOVE));
        }
        else
        {
            // Casts a ray from each current finger and claims the first one that hits this bar's
            // collider. Its start position and the bar's position become the reference for the
            // drag.
            if (SimpleTouchManager.touching)
            {
                for (int i = 0; i < SimpleTouchManager.dedos.Count; i++)
                {
                    Ray ray = Camera.mainCamera.ScreenPointToRay(SimpleTouchManager.dedos[i].position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        if (hit.collider.gameObject == gameObject)
                        {
                            dedoID = SimpleTouchManager.dedos[i].id;
                            Dedo d = SimpleTouchManager.GetDedoByID(dedoID);
                            initialDedoPos = d.position;

                            initialPos = transform.localPosition;

                            break;
                        }
                    }
                }
            }
        }
    }

    

}
