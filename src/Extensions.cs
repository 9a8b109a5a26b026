/*
 * Global enums listing enemy spawn events, daemon cursor behaviour states and the four directions,
 * declared outside any namespace so any script can use them.
 */
using UnityEngine;

public enum SpawnEntryType
{
    FlyingEnemyStart,
    FlyingEnemyStop,
    ProjectileEnemySpawn,
    MovingProjEnemySpawn,
    GlitchedEnemiesStart,
    MoreGlitchedEnemiesStart,
    AllGlitchedEnemiesStart,
    FlyingEnemyReset
}

public enum DaemonCursorBehaviour
{
    Idle,
    GrabBlock,
    HoldingBlock,
    PlaceBlock,
    DodgePlayer,
    FollowPlayer,
    TargetPosition
}

public enum Direction
{
    up,
    down,
    left,
    right
}
