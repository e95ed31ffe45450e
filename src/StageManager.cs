/*
 * On scene start, spawns the saved stage, finds its end flag under Flags/EndFlag and places the
 * player at the stage's start point. It then tracks collected coins against the stage total.
 */
using UnityEngine;
using UnityEngine.UI;


public class StageManager : MonoBehaviour
{
    public static StageManager Instance;
    /*
    * 1. 플레이어 초기화
    * 2. 스테이지 초기화
    */

    //1. UI연결 Text
    
    public Text coinTx;


    public GameObject player;

    [HideInInspector]
    public GameObject endFlag;

    private void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }

    }



    private int _coin;
    private int _stageCoin;

    public int coin
    {
        get => _coin;
        set
        {
            _coin = value;
            coinTx.text = _coin + " / " + _stageCoin.ToString();
            // Reaching the total turns on the end flag; a stage with no coins does this at once
            // when Start sets coin to 0.
            if (_coin == _stageCoin)
            {
                endFlag.SetActive(true);
                SoundManager.Instance.PlaySound(Sound.flagOn);
            }
        }
    }

    void Start()
    {
        Stage stage = DataManager.Instance.SpawnStage();
        this.endFlag = stage.transform.Find("Flags").Find("EndFlag").gameObject;
        _stageCoin = stage.coin;
        coin = 0;
        player.transform.position = stage.playerInitPos;
    }


}
