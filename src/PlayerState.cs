/*
 * Bit flags, so several player states can be held in one value.
 */
using UnityEngine;


[System.Flags]
public enum PlayerState
{
    None = 0,
    Idle = 1 << 0,
    Move = 1 << 1,
    Jump = 1 << 2,
    Drop = 1 << 3,
    Die = 1 << 4,
    All = int.MaxValue
}
