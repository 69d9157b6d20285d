namespace Crusher.Enums
{
    /// <summary>What a special wheel needs: a link the player has opened from the settings.</summary>
    public enum WheelCondition
    {
        FacebookLink,
        IdleWorldLink,
        IdleCastleLink
    }
}
