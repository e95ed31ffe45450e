/*
 * Cycles the coin's sprites every quarter second. When the player touches it, it plays the coin
 * sound, adds one to the stage's coin count and removes the coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{

	[SerializeField] // private의 Sprite를 인스펙터에서만 설정 가능하게 할때 사용  
	private Sprite[] coinSprite;

	private SpriteRenderer spr;

	private void Start()
	{

		spr = this.GetComponent<SpriteRenderer>();
		StartCoroutine(CoinAni());
	}

	IEnumerator CoinAni()
	{
		int idx = 0;
		while (true) // 코인이 있는 동안 계속적으로 해야함으로
		{
			yield return new WaitForSeconds(.25f);

			spr.sprite = coinSprite[idx];

			// After the last sprite it wraps back to the first, so with 4 sprites the order is
			// 0,1,2,3,0.
			if (idx >= this.coinSprite.Length - 1)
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
		if (collision.gameObject.tag == "Player")
        {
			SoundManager.Instance.PlaySound(Sound.coin);
			StageManager.Instance.coin++;
			Destroy(this.gameObject);
        }
    }


}
