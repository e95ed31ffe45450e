/*
 * Labels the kinds of flag: normal, teleport and end-of-game.
 */
using UnityEngine;

public enum FlagType
{
    Normal,
    Teleport,
    EndGame
}
