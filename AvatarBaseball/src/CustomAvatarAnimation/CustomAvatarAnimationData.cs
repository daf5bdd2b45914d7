using System;
using System.Collections.Generic;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// An animation as the content pipeline loads it; a CustomAvatarAnimationPlayer plays it.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public string Name { get; set; }
        public TimeSpan Length { get; set; }
        public List<Keyframe> Keyframes { get; set; }
    }
}
