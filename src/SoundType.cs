/// <summary>
/// Names the effects and music tracks that SoundManager plays.
/// </summary>
public enum SoundType
{
    Explosion,
    stringRelease,
    arrowSwoosh,
    dead,
    Click,
    bg,
    Recovery,
    MainMenu,
    GameOver
}
