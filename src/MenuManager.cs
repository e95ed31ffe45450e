/*
 * Menu button handlers that pass on to DataManager's new-game and continue routines.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{

  public void NewGame()
  {
    DataManager.Instance.NewGameStart();
  }
  public void LoadGamde()
  {
    DataManager.Instance.LoadGame();
  }
}
