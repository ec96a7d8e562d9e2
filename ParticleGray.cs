using UnityEngine;

/// <summary>
/// Turns on the gray particle object and turns off this one when saved material id 4 is active;
/// otherwise it turns the gray particle off.
/// </summary>
public class ParticleGray : MonoBehaviour {

    public GameObject particleGray;
    void Awake()
    {
        if (Save.Instance().LoadIdMaterial() == 4)
        {
            particleGray.SetActive(true);
            gameObject.SetActive(false);
        }
        else
            particleGray.SetActive(false);
    }
}
