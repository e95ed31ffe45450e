/*
 * The direction an enemy starts toward; its value picks the first waypoint index.
 */
using UnityEngine;

public enum EnemyDir
{
    Left,
    Right
}
