/*
 * Asset that holds one serialized WorldInfo for the game's data.
 */
using Main.Data;
using UnityEngine;

public class GameData : ScriptableObject
{
    [SerializeField]
    public WorldInfo worldInfo;
}
