/// <summary>
/// Rewarded-video placements. ShowRewardedVideo stores the value and defaults to UnlockPlayer.
/// </summary>
public enum VideoLocation
{
    UnlockPlayer,
}
