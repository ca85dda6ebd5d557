using AnimationOrTween;

namespace AnimationOrTween
{
    /// <summary>
    /// Animation or tween event triggers. Example:
    /// Plays the forward animation on hover, and reverses it on mouse out.
    /// Plays the forward tween on press, and reverses it on release.
    /// Right click to see these and other possible combinations.
    /// Note that most combinations require that the UIButtonPlayAnimation script be attached.
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// Members have implicit values, so insert new triggers only at the end to keep values
        /// already stored on objects.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
