/*
 * Base for trigger flags: subclasses assign actionHandle, which runs with the player's object when
 * the player enters.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{

    public FlagType flagType;
    public System.Action<GameObject> actionHandle;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            actionHandle?.Invoke(col.gameObject); //좌측의 메소드를 delegate로 구현
        }
    }
}
