/*
 * Shakes the attached transform's local rotation for a set time. ShakeCamera stores the amount and
 * duration and starts the loop only when no shake is running. A call during a shake overwrites
 * those fields, and the running loop keeps reading them against the first call's start values.
 * Each frame adds a random pitch and yaw offset that fades with the time left, then clears the
 * roll.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Handles the shaking of camera.
/// </summary>
public class CameraShake : MonoBehaviour {
    private float shakePercentage;
    private float shakeAmount;
    private float shakeDuration;
    private float startAmount;
    private float startDuration;

    private bool isShaking = false;

    /// <summary>
    /// Shakes the camera.
    /// </summary>
    /// <param name="amount">Shake amount.</param>
    /// <param name="duration">Shake duration.</param>
    /// <param name="smooth">Shake with smooth transition or not?</param>
    /// <param name="smoothAmount">Smoothness bw shake.</param>
    public void ShakeCamera( float amount, float duration, bool smooth = true, float smoothAmount = 5f ) {
        //Set values.
        shakeAmount = amount;
        shakeDuration = duration;

        if ( !isShaking ) {
            StartCoroutine( ShakeCoroutine( smooth, smoothAmount ) );
        }
    }

    private IEnumerator ShakeCoroutine( bool smooth, float smoothAmount ) {
        isShaking = true;
        startAmount = shakeAmount;
        startDuration = shakeDuration;
        while ( shakeDuration > 0.01f ) {
            Vector3 rotationAmount = Random.insideUnitSphere * shakeAmount;
            rotationAmount.z = 0f;

            // The fraction of time left sets the amplitude. Starting at 0.5 s with 0.25 s left
            // gives 0.5, so half the start amount.
            shakePercentage = shakeDuration / startDuration;
            shakeAmount = startAmount * shakePercentage;

            shakeDuration -= Time.deltaTime;

            //Set rotation.
            Quaternion targetRotation = transform.localRotation * Quaternion.Euler( rotationAmount );
            if ( smooth ) {
                // Eases toward the target. With deltaTime 0.02 and smoothAmount 5, it moves a
                // tenth of the way.
                transform.localRotation = Quaternion.Lerp( transform.localRotation, targetRotation, Time.deltaTime * smoothAmount );
            } else {
                transform.localRotation = targetRotation;
            }

            yield return null;
        }

        //Reset z.
        transform.localRotation = Quaternion.Euler( transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0f );

        isShaking = false;
    }
}
