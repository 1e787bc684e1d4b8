using System.Collections;
using UnityEngine;

/// <summary>
/// Generates random explosions around player. Used for creating creepy atmosphere.
/// </summary>
public class WarExplosionsManager : MonoBehaviour {
    //Total no of explosion launchers.
    public int totalLaunchers;
    //Explosion delay range.
    public float explosionMinInterval;
    public float explosionMaxInterval;
    //Raius from player position within which the explosions occur.
    public float minExplosionDistFromPlayer;
    public float maxExplosionDistFromPlayer;
    //Explosions scale
    public float minExplosionScale;
    public float maxExplosionScale;
    //Camera shake duration
    public float shakeDuration;
    //Max camera shake amount.
    [Range( 0f, 100f )]
    public float maxShakeAmount;
    //Shake camera if explosion is within this distance.
    public float minShakeDistance;
    //Explosion sounds
    public AudioClip[] explosionSounds;
    //External object pooler.
    public ObjectPooler explosionsPooler;
    public bool debug;

    private Transform player;
    private FPSPlayer fpsPlayer;
    private RaycastHit explosionRaycast;
    //Camera shake component.
    private CameraShake cameraShaker;

    /// <summary>
    /// Returns the target transform for explosion creation.
    /// </summary>
    private Transform Target {
        // Falls back to the main camera when no player object was found.
        get {
            if ( player == null ) {
                return Camera.main.transform;
            } else {
                return player;
            }
        }
    }

    private void Awake() {
        //Get player.
        GameObject playerObj = GameObject.Find( "FPS Player" );
        if ( playerObj != null ) {
            // The shaker goes on the mouse-look object, so the shake rotates that pivot.
            player = playerObj.transform;
            fpsPlayer = player.GetComponent<FPSPlayer>();
            //Add camera shake component to its pivot cam.
            cameraShaker = fpsPlayer.MouseLookComponent.gameObject.AddComponent<CameraShake>();
        } else {
            cameraShaker = Target.gameObject.AddComponent<CameraShake>();
        }
    }

    private void Start() {
        for ( int i = 0; i < totalLaunchers; ++i ) {
            // Each launcher is its own endless loop with its own random delays. The loops run
            // until this object is deactivated or destroyed.
            StartCoroutine( RandomExplosionsCo() );
        }
    }

    /// <summary>
    /// Starts rendering explosions randomly.
    /// </summary>
    /// <returns></returns>
    private IEnumerator RandomExplosionsCo() {
        while ( true ) {
            //Get a random delay.
            float delay = Random.Range( explosionMinInterval, explosionMaxInterval );

            //Wait
            yield return new WaitForSeconds( delay );

            //Get a random position for explosion.
            Vector3 explosionPos = GetExplosionPoint( Target );

            ///Use the object pooler to launch explosions.
            GameObject explosion = explosionsPooler.GetObject();
            // An empty pool skips this explosion entirely, with no sound or shake.
            if ( explosion != null ) {
                //Set position & rotation.
                explosion.transform.SetPositionAndRotation(explosionPos, Random.rotation);
                //Set scale.
                Vector3 expScale = Vector3.one * Random.Range( minExplosionScale, maxExplosionScale );
                explosion.transform.localScale = expScale;

                explosion.SetActive( true );

                //Play explosion sound.
                PlayExplosionSoundAt( explosionPos );

                //Shake camera if player is within explosion range.
                ShakeCamera( Vector3.Distance( explosion.transform.position, Target.position ) );
            }
        }
    }

    /// <summary>
    /// Generates a random explosion position around target.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private Vector3 GetExplosionPoint( Transform target ) {
        //Get random dist from target.
        float randomDistFromTarget = Random.Range( minExplosionDistFromPlayer, maxExplosionDistFromPlayer );

        //Random angle between 0-360
        float randomAngle = Random.Range( 0, Mathf.PI * 2f );

        //Get random direction around target.
        Vector3 explosionDir = new Vector3( Mathf.Sin( randomAngle ), 0, Mathf.Cos( randomAngle ) );
        // The offset lies in the horizontal plane only, so the distance range is measured in XZ.
        explosionDir *= randomDistFromTarget;

        //Get random position.
        Vector3 randomPos = target.position + explosionDir;
        // The ray starts on the far side of the target, ten offsets back and 40 units up, and aims
        // through the random point. The extra 100 lets it reach the ground beyond. Example: an
        // offset of 20 starts 200 units away, about 224 units from the point.
        Vector3 outOfMapPoint = target.position - explosionDir * 10f;
        outOfMapPoint.y += 40f;
        float outOfMapDist = Vector3.Distance( outOfMapPoint, randomPos ) + 100f;
        if ( debug ) {
            Debug.DrawLine( outOfMapPoint, randomPos, Color.red, 3600f );
        }

        //Check terrain below position.
        if ( Physics.Raycast( outOfMapPoint, randomPos - outOfMapPoint, out explosionRaycast, outOfMapDist ) ) {
            // The first collider on the line is used, whatever it is. With no hit, the point stays
            // at the target's height.
            return explosionRaycast.point;
        }
        return randomPos;
    }

    /// <summary>
    /// Plays a random explosion sound.
    /// </summary>
    /// <param name="position"></param>
    private void PlayExplosionSoundAt( Vector3 position ) {
        if ( explosionSounds.Length > 0 ) {
            // The int overload excludes the upper bound, so every index is valid.
            AudioSource.PlayClipAtPoint( explosionSounds[Random.Range( 0, explosionSounds.Length )], position );
        }
    }

    /// <summary>
    /// Calls camera shake function to shake it.
    /// </summary>
    private void ShakeCamera( float distanceFromTarget ) {
        if ( cameraShaker != null ) {
            float shakeAmount = 0f;

            // With no band between the nearest explosion distance and minShakeDistance, there is
            // no shake at all.
            if ( minShakeDistance <= minExplosionDistFromPlayer ) {
                shakeAmount = 0f;
            } else {
                // Distance is mapped to 0..1 across that band and inverted, so closer means
                // stronger. Example: min 10, minShake 30 and 15 away give 0.25, inverted to 75% of
                // maxShakeAmount. At 30 or more the amount is zero.
                shakeAmount = ( distanceFromTarget - minExplosionDistFromPlayer ) / ( minShakeDistance - minExplosionDistFromPlayer );
                shakeAmount = Mathf.Clamp01( shakeAmount );
                shakeAmount = Mathf.Abs( shakeAmount - 1f );
            }

            float finalShakeAmount = Mathf.Lerp( 0f, maxShakeAmount, shakeAmount );
            // This is called for every explosion, even at zero amount, which still resets the
            // shake duration.
            cameraShaker.ShakeCamera( finalShakeAmount, shakeDuration );
        }
    }
}
