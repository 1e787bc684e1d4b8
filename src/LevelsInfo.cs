/*
 * Asset holding the levels, indexed by LevelLoader's level index.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "LevelsInfo", menuName = "Levels/LevelsInfo", order = 2 )]
public class LevelsInfo : ScriptableObject {
    public Level[] levels;
}
