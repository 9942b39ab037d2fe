using UnityEngine;

/// <summary>The game's sound clips by number: 0 is the music, 60 the reward sound.</summary>
public static class SoundManager
{
    public static AudioClip[] audioResource;
}

public enum SOUND
{
    SFX_ERASE = 12
}

/// <summary>The music source, kept across scenes.</summary>
public static class PrologueSound
{
    public static AudioSource BGM;
}
