using AnimationOrTween;

/// <summary>
/// Animation or tween event triggers. Example:
/// Plays the forward animation on hover, and reverses it on mouse out.
/// Plays the forward tween on press, and reverses it on release.
/// Right click to see these and other possible combinations.
/// Note that most combinations require that the UIButtonPlayAnimation script be attached.
/// </summary>
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        /// <summary>
        /// Sign matches Direction: negative acts after Reverse, positive after Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum Direction
    {
        /// <summary>
        /// Toggle is zero, and the sign picks the playback direction.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

}
