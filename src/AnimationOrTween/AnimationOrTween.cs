/*
 * Enums for tween triggers, play direction and enable/disable conditions. Direction and
 * DisableCondition both use -1, 0 and 1, so the reverse and forward cases carry opposite signs and
 * the middle case is 0.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// Trigger has no explicit values, so each member's number is its position, starting at OnClick
    /// = 0.
    /// </summary>
    public enum Trigger
    {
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

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
