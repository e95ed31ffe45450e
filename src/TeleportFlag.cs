/*
 * On player contact, moves the player to the next target position in turn. It also sets isTeleport
 * so the player is not sent again for about a second.
 */
using UnityEngine;

public class TeleportFlag : Flag
{
    public Vector2[] targetPos;
    public int idx;

    private void Awake()
    {
        actionHandle = Teleport;
    }


    void Teleport(GameObject player)
    {
        Debug.Log("텔레포트 ");
        PlayerController pc = player.GetComponent<PlayerController>();

        if (pc.isTeleport == false)
        {
            SoundManager.Instance.PlaySound(Sound.flag);
            pc.isTeleport = true;
            player.transform.position = targetPos[idx];

            // Steps through the targets in order, wrapping to 0 after the last.
            this.idx = (idx >= targetPos.Length - 1) ? 0 : ++idx;

            StartCoroutine(pc.Co_TeleportValueChange());
        }
    }
}
