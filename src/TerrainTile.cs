using UnityEngine;

public class TerrainTile : ScriptableObject
{
    public enum ETileType { Ground, Sand, LongGrass }
}
