/*
 * Hooks the flag's player-touch handler up to the game-clear routine.
 */
using UnityEngine;

public class EndFlag : Flag
{
 
    private void Start()
    {
        actionHandle = GameClear;
    }

  private void GameClear(GameObject player = null)
    {
        GameManager.Instance.GameClear();
    }
}
