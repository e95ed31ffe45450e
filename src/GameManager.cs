/*
 * Holds the per-scene game state: once isGame is false, player and enemy updates stop. The methods
 * show the clear, over and all-clear popups over a fade image, or reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;


    public GameObject gameClearPopUp;
    public GameObject gameOverPopUp;
    public GameObject gameAllClearPopUp;
    public Image fadeImg;
    public bool isGame = true;
    private void Awake()
    {
        Instance = this;
    }



    public void GameClear()
    {
        Instance.isGame = false;
        // Stages 0 to 2 advance the saved stage number, so the next load of the game scene spawns
        // the following stage. At stage 3 the number stays the same and the all-clear popup is
        // also shown.
        if (DataManager.Instance.currentStage < 3)
        {
            DataManager.Instance.currentStage++;
        }
        else if(DataManager.Instance.currentStage == 3)
        {
            fadeImg.gameObject.SetActive(true);
            gameAllClearPopUp.SetActive(true);
        }
        fadeImg.gameObject.SetActive(true);
        gameClearPopUp.SetActive(true);

    }

    public void GameOver()
    {
        fadeImg.gameObject.SetActive(true);
        gameOverPopUp.SetActive(true);

    }

    public void GameAllClear()
    {
        fadeImg.gameObject.SetActive(true);
        gameAllClearPopUp.SetActive(true);
    }

    public void GotoLobby()
    {
        SceneManager.LoadScene("MenuScene");

    }

    public void ReTry()
    {
        SceneManager.LoadScene("GameScene");

    }
    public void NextStage()
    {
        SceneManager.LoadScene("GameScene");
        Debug.Log("Next Stage");

    }


}
