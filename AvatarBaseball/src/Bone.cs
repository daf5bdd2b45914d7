namespace AvatarBaseball
{
    /// <summary>
    /// Avatar skeleton bones by index, as AvatarRenderer numbers them.
    /// </summary>
    public enum Bone
    {
        /// <summary>
        /// Tip of the right hand: the bat is held and the ball drawn here.
        /// </summary>
        HandTipRight = 49
    }
}
