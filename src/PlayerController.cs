/*
 * Drives the player: reads horizontal input and Space for jumps, keeps a bit-flag state and picks
 * a sprite set from it, stepping frames every 0.1 seconds. Landing on an object tagged Block
 * clears the jump flag, and falling to y -10 or below calls game over. The teleport flag sets
 * isTeleport, and the coroutine here clears it a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable] // 직렬화
public class SpriteInformation
{
  public Sprite[] spriteArr;
  public bool isLoop;
}

[System.Serializable]
public class PlayerSprites
{
  public SpriteInformation idle;
  public SpriteInformation move;
  public SpriteInformation jump;
  public SpriteInformation die;
  public SpriteInformation drop;

}
public class PlayerController : MonoBehaviour
{
  public PlayerSprites playerSprites;

  private SpriteInformation currentSpriteArr;

  private SpriteRenderer sr;
  private Rigidbody2D rg;

  public PlayerState ps;
  public float speed;
  /// <summary>
  /// Seconds between animation frames; t adds up delta time until it reaches this.
  /// </summary>
  private float timer = 0.1f;
  private int idx = 0;
  private float t = 0f;

  public bool isTeleport = false;
  private void Awake()
  {
    sr = GetComponent<SpriteRenderer>();
    rg = GetComponent<Rigidbody2D>();

  }
  void Start()
  {
    ps = PlayerState.Idle;
    currentSpriteArr = playerSprites.idle;
    idx = 0;
  }

  private void Update()
  {
    if (GameManager.Instance.isGame == false)
    {
      return;
    }

    // Once Die is set, animation, input and movement all stop.
    if ((ps & PlayerState.Die) != 0)
    {
      return;
    }
    t += Time.deltaTime;

    if (timer <= t)
    {
      t = 0;
      sr.sprite = currentSpriteArr.spriteArr[idx];
      // Looping sets go back to frame 0 after the last; the others hold the last frame. With 3
      // frames a loop shows 0,1,2,0 and a non-loop shows 0,1,2,2.
      idx = currentSpriteArr.isLoop ? idx >= currentSpriteArr.spriteArr.Length - 1 ? 0 : ++idx
        : idx >= currentSpriteArr.spriteArr.Length - 1 ? currentSpriteArr.spriteArr.Length - 1 : ++idx;

    }

    if (Input.GetKeyDown(KeyCode.Space))
    {
      Jump();
    }

    Move();

    if (transform.position.y <= -10.0f)
    {
      GameManager.Instance.GameOver();
    }




  }

  public IEnumerator Co_TeleportValueChange()
  {

    yield return new WaitForSeconds(1.0f);
    isTeleport = false;

  }
  /// <summary>
  /// Adds a flag, then picks the sprite set by priority: jump over move over idle. The frame resets
  /// only when the set actually changes. Idle is never cleared, so it stays set alongside the
  /// others.
  /// </summary>
  private void SetStateData(PlayerState addState)
  {
    ps |= addState;
    //방어코드 =>if문
    if ((ps & PlayerState.Jump) != 0 && ((ps & PlayerState.Die) == 0) && currentSpriteArr != playerSprites.jump)
    {
      currentSpriteArr = playerSprites.jump;
      idx = 0;
    }
    if ((ps & PlayerState.Move) != 0 && ((ps & PlayerState.Die) == 0 && (ps & PlayerState.Jump) == 0) && currentSpriteArr != playerSprites.move)
    {
      currentSpriteArr = playerSprites.move;
      idx = 0;
    }
    if ((ps & PlayerState.Idle) != 0 && ((ps & PlayerState.Die) == 0 && (ps & PlayerState.Jump) == 0 && (ps & PlayerState.Move) == 0) && currentSpriteArr != playerSprites.idle)
    {
      currentSpriteArr = playerSprites.idle;
      idx = 0;
    }


  }

  void Move()
  {
    //지속적으로 입력 받아들임
    float h = Input.GetAxisRaw("Horizontal");

    //캐릭터에게 이동함을 알려줌 Transform
    transform.Translate(new Vector3(h, 0, 0) * speed * Time.deltaTime);

    if (h == 0)
    {
      ps = ps & ~PlayerState.Move;
      SetStateData(PlayerState.Idle);

      //움직이지 않음 현재 움직이는 상태에 대해서 bit mask 해줌 = 0010 하나만 0 나머진1 보수 1101
    }
    else
    {
      SetStateData(PlayerState.Move);
    }


    if (h == -1)
    {
      sr.flipX = true;
    }
    else if (h == 1)
    {
      sr.flipX = false;
    }
  }

  void Jump()
  {
    if ((ps & PlayerState.Jump) != 0)
      return;

    
    SoundManager.Instance.PlaySound(Sound.jump);
    idx = 0;
    // Upward impulse; the Jump flag blocks another jump until a Block collision clears it.
    rg.AddForce(Vector2.up * 6.8f, ForceMode2D.Impulse);
    SetStateData(PlayerState.Jump);


  }

  private void OnCollisionEnter2D(Collision2D collision)
  {
    if (collision.gameObject.tag == "Block")
    {

      ps &= ~PlayerState.Jump;  // 비트마스킹
      SetStateData(PlayerState.Idle);

    }
  }

}
