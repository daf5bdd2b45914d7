using System;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// The transform that one avatar bone takes from Time on, until that bone's next keyframe.
    /// </summary>
    public class Keyframe
    {
        public int Bone { get; set; }
        public TimeSpan Time { get; set; }
        public Matrix Transform { get; set; }
    }
}
