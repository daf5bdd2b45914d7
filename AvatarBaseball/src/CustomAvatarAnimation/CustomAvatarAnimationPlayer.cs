using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays a keyframed avatar animation: BoneTransforms holds, for each bone, the transform of
    /// its latest keyframe at or before CurrentPosition, and identity before its first one.
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        TimeSpan length;
        TimeSpan currentPosition;
        Keyframe[] keyframes;
        Matrix[] boneTransforms = new Matrix[AvatarRenderer.BoneCount];

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes)
        {
            this.length = length;
            // Sorted by time once, so that walking them in order leaves each bone at its latest one.
            this.keyframes = keyframes.OrderBy(k => k.Time).ToArray();
            CurrentPosition = TimeSpan.Zero;
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return Array.AsReadOnly(boneTransforms); }
        }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                for (int i = 0; i < boneTransforms.Length; i++)
                    boneTransforms[i] = Matrix.Identity;
                foreach (Keyframe keyframe in keyframes)
                {
                    if (keyframe.Time > currentPosition)
                        break;
                    boneTransforms[keyframe.Bone] = keyframe.Transform;
                }
            }
        }

        /// <summary>
        /// Moves the animation on: a looping one wraps past Length, any other stops at Length.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = currentPosition + elapsedAnimationTime;
            if (loop)
                position = TimeSpan.FromTicks(position.Ticks % length.Ticks);
            else if (position > length)
                position = length;
            CurrentPosition = position;
        }
    }
}
