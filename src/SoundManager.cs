using UnityEngine;


public enum Sound
{
    coin, flagOn, flag,jump
}

public class SoundManager : MonoBehaviour
{

    public static SoundManager Instance;
    public AudioClip[] clips;
    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(Sound sound)
    {
        // Each sound creates a new GameObject, destroyed once its clip has played.
        GameObject g = new GameObject();
        g.AddComponent<AudioSource>();
        // The clips order must match the Sound enum: coin, flagOn, flag, jump.
        g.GetComponent<AudioSource>().clip = clips[(int)sound];
        g.GetComponent<AudioSource>().Play();
        Destroy(g, clips[(int)sound].length);
    }

  
}
