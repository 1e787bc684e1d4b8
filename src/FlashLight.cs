/*
 * Fades this object's Light by LightMult per second, restoring the intensity read in Awake each
 * time it is enabled.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour {
    private float intensityTemp;
    public float LightMult = 2;

    void Awake() {
        intensityTemp = GetComponent<Light>().intensity;
    }

    void OnEnable() {
        GetComponent<Light>().intensity = intensityTemp;
    }

    void Update() {
        if ( !GetComponent<Light>() ) {
            return;
        }

        GetComponent<Light>().intensity -= LightMult * Time.deltaTime;
    }
}
