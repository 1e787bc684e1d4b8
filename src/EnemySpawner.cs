using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wave of enemies; LevelManager takes the size of enemies as the kills that clear it.
/// </summary>
[System.Serializable]
public class EnemyWave {
    public List<AI> enemies;

    /// <summary>
    /// Sets the ranges of the wave's living enemies. Without engage they also break off any attack,
    /// as NPCAutoMovement does for allies.
    /// </summary>
    public void SetWaveAttackRange( float shootRange, float attackRange, float listenRange, bool engage ) {
        foreach ( AI enemy in enemies ) {
            //Killed enemies are destroyed.
            if ( enemy != null ) {
                enemy.shootRange = shootRange;
                enemy.attackRange = attackRange;
                enemy.listenRange = listenRange;
                if ( !engage ) {
                    enemy.FinishAttack();
                }
            }
        }
    }
}

/// <summary>
/// Brings the enemy waves into the fight one at a time. Every wave stands in the scene, active, at
/// load, so that LevelManager.Awake counts its enemies; Start then takes them all out.
/// </summary>
public class EnemySpawner : MonoBehaviour {
    public List<EnemyWave> enemyWaves;

    private int nextWaveIdx;
    private EnemyWave currentWave;

    /// <summary>
    /// The wave last brought in; null before the first.
    /// </summary>
    public EnemyWave CurrentWave {
        get {
            return currentWave;
        }
    }

    private void Start() {
        foreach ( EnemyWave wave in enemyWaves ) {
            SetWaveActive( wave, false );
        }
    }

    public void SpawnNextWave( float delay ) {
        StartCoroutine( SpawnNextWaveCo( delay ) );
    }

    private IEnumerator SpawnNextWaveCo( float delay ) {
        //Taken at the call, so each call brings in its own wave.
        EnemyWave wave = enemyWaves[nextWaveIdx++];

        yield return new WaitForSeconds( delay );

        SetWaveActive( wave, true );
        currentWave = wave;
    }

    private void SetWaveActive( EnemyWave wave, bool active ) {
        foreach ( AI enemy in wave.enemies ) {
            if ( enemy != null ) {
                enemy.gameObject.SetActive( active );
            }
        }
    }
}
