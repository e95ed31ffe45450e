/*
 * Moves an enemy back and forth through a list of waypoints while the game is running, flipping
 * its sprite at each turn and looping a walk animation. Touching the player destroys the player
 * and triggers game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyTartetPos
{
    public Vector2[] pos;
    public int idx;
}
public class Enemy : MonoBehaviour
{
    public EnemyTartetPos pos;
    public Sprite[] spriteAni;
    private SpriteRenderer spr;
    public float speed;

    public EnemyDir enemyDir;

    private void Awake()
    {
        
        // The starting waypoint comes from the direction enum: Left gives index 0 and Right gives
        // 1, so Right needs at least two waypoints.
        pos.idx = (int)enemyDir;
        spr = this.GetComponent<SpriteRenderer>();
        StartCoroutine(Ani());
        Debug.Log(this.name + " " + pos.pos[pos.idx].ToString());
    }

    private void Update()
    {
        if(GameManager.Instance.isGame==false)
        {
            return;
        }

        transform.Translate((pos.pos[pos.idx] - (Vector2)transform.position).normalized * speed *Time.deltaTime);
        // 내가 움직여야할 방향을 정규화 시켜줌


        if (Vector2.Distance(transform.position, pos.pos[pos.idx]) <= .1f)
        {
            // Once within 0.1 units of the target, the next waypoint is chosen, wrapping to 0
            // after the last one.
            if (pos.idx >= pos.pos.Length-1)
            {
                pos.idx = 0;   
            }
            else
            {
                pos.idx++;
            }

            spr.flipX = !spr.flipX;
        }
    }

    IEnumerator Ani()
    {
        int idx = 0;
        while (true)
        {
            yield return new WaitForSeconds(.2f);

            spr.sprite = spriteAni[idx];

            if (idx >= this.spriteAni.Length - 1)
            {
                idx = 0;
            }
            else
            {
                idx++;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Destroy(collision.gameObject);
            GameManager.Instance.GameOver();
        }
    }

}
