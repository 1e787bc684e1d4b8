using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  The class used to manage the planes spawned in the sky.
/// </summary>
public class AirForceManager : MonoBehaviour
{
    [SerializeField]
    private GameObject planePrefab;
    public int minPlanes;
    public int maxPlanes;
    public Vector3 spawnAreaCenter;
    public Vector3 spawnAreaSize;

    private List<GameObject> planes;
    public bool debug = true;

    void Start()
    {
        // Created before any plane is launched, because LaunchPlane adds every instance to this
        // list.
        planes = new List<GameObject>();
        
        // Choose how many air planes will be there in air (several plans at the same time is not realistic)
        LaunchPlanes(Random.Range(minPlanes, maxPlanes + 1));
    }

    /// <summary> Set if the planes have to hide or show</summary>
    private void SetActivePlanes(bool active)
    {
        for (int i = 0; i < planes.Count; i++)
        {
            planes[i].SetActive(active);
        }
    }

    /// <summary>
    ///  Event to notify that the plane reached the target and needs to select ana target point
    /// </summary>
    void OnPlaneReachedTarget(object sender, System.EventArgs e)
    {
        // The direct cast throws if the sender is not an AirPlane; the null check below only
        // covers a null sender.
        AirPlane plane = (AirPlane)sender;
        if (plane != null)
        {
            // Update plane target
            plane.targetPos = GetRandomSpawnPoint();
        }
    }

    /// <summary>
    ///  Method to spawn the planes
    /// </summary>
    void LaunchPlanes(int qty)
    {
        for (int i = 0; i < qty; i++)
        {
            LaunchPlane();
        }
    }

    /// <summary>
    ///  Method to spawn and set the target pos for the new plane
    /// </summary>
    void LaunchPlane()
    {
        // picking a random position to spawn the plane
        Vector3 airPlanePos = GetRandomSpawnPoint();
        // spawing a plane in a random position
        GameObject airplane = Instantiate(planePrefab, airPlanePos, Quaternion.identity);
        AirPlane script = airplane.GetComponent<AirPlane>();
        if (script != null)
        {
            // set the first position for the plane
            script.targetPos = GetRandomSpawnPoint();
            // Only planes with an AirPlane component get new targets; others are still listed but
            // never retargeted.
            script.ReachedTarget += OnPlaneReachedTarget;
        }
        planes.Add(airplane);
    }

    Vector3 GetRandomSpawnPoint()
    {
        return RandomPointInBox(spawnAreaCenter, spawnAreaSize);
    }

    /// <summary>
    ///  Method to get the first random position for the plane in air
    /// </summary>
    Vector3 RandomPointInBox(Vector3 center, Vector3 size)
    {
        // Random.value lies in [0,1], so each offset spans half the size either way; a size of 100
        // on x gives x from center.x - 50 to center.x + 50.
        return center + new Vector3(
           (Random.value - 0.5f) * size.x,
           (Random.value - 0.5f) * size.y,
           (Random.value - 0.5f) * size.z
        );
    }

    /// <summary>
    ///  Method to draw the area where the planes can spawn
    /// </summary>
    void OnDrawGizmos()
    {
        // Gizmos are drawn in the editor only, so this flag has no effect in a build.
        if (debug)
        {
            Gizmos.DrawWireCube(spawnAreaCenter, spawnAreaSize);
        }
    }
}
