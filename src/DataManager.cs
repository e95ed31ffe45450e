/*
 * Keeps the current stage number in PlayerPrefs so it survives restarts. It loads the game scene
 * for a new or continued game and creates the current stage prefab from a list indexed by that
 * number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[SerializeField]
public class Stage : MonoBehaviour
{
  // 코인의 개수가 다르다 -> 지금 이게 적용됨
  public int coin;
  public Vector2 playerInitPos;
}
public class DataManager : Singleton<DataManager>
{
  public List<Stage> list;


  public int currentStage
  {
    get { return PlayerPrefs.GetInt("currentStage", 0); }
    set { PlayerPrefs.SetInt("currentStage", value); }
  }

  protected override void Awake()
  {
    base.Awake();
    DontDestroyOnLoad(this);
  }

  public void Quit()
  {
    Application.Quit();
  }


  public void NewGameStart() //GameScene으로 이동 stage 0
  {
    currentStage = 0;

    SceneManager.LoadScene("GameScene");


  }


  public void LoadGame() // 현재 stage의 값으로 GameScene으로 이동함
  {

    SceneManager.LoadScene("GameScene");

  }

  public Stage SpawnStage() //스테이지를 생성해줌
  {
    Debug.Log("c s : " + currentStage);
    // currentStage must be a valid index into list, and the copy is placed at the prefab's own
    // position.
    var stage = Instantiate(list[currentStage], list[currentStage].transform.position,Quaternion.identity);
    stage.coin = stage.transform.Find("Coins").childCount; // 코인 개수를 스스로 구함
    Debug.Log(stage.coin);
    return stage;
  }

  public int GetStageCoin()
  {
    // Returns the prefab's serialized coin value, not the count computed on a spawned copy.
    return list[currentStage].coin;
  }

}
