using System.Collections.Generic;
using Spine.Unity;

namespace Framework.Character
{
    /// <summary>
    /// Track 0 helpers for a SkeletonAnimation. Names the skeleton does not have are ignored.
    /// </summary>
    public static class SkeletonAnimationExtensions
    {
        /// <summary>
        /// Starts the animation unless it is already the current one, so calling it every frame
        /// does not restart it.
        /// </summary>
        public static void ChangeAnimation(this SkeletonAnimation skeleton, string name, bool loop)
        {
            EnsureSetAnimation(skeleton, name, loop);
        }

        /// <summary>
        /// True when the animation was already the current one (or is unknown); otherwise starts
        /// it and returns false.
        /// </summary>
        public static bool EnsureSetAnimation(this SkeletonAnimation skeleton, string name, bool loop)
        {
            if (IsPlaying(skeleton, name) || skeleton.Skeleton.Data.FindAnimation(name) == null)
            {
                return true;
            }

            skeleton.AnimationState.SetAnimation(0, name, loop);
            return false;
        }

        public static bool IsPlaying(this SkeletonAnimation skeleton, string name)
        {
            Spine.TrackEntry current = skeleton.AnimationState.GetCurrent(0);
            return current != null && current.Animation.Name == name;
        }

        /// <summary>
        /// True once the current animation has played to its end at least once, or when nothing
        /// plays.
        /// </summary>
        public static bool IsCurrentAnimationComplete(this SkeletonAnimation skeleton)
        {
            Spine.TrackEntry current = skeleton.AnimationState.GetCurrent(0);
            return current == null || current.IsComplete;
        }

        public static List<string> GetAnimationNamesContainString(this SkeletonAnimation skeleton, string sub)
        {
            var names = new List<string>();
            Spine.ExposedList<Spine.Animation> animations = skeleton.Skeleton.Data.Animations;
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations.Items[i].Name.Contains(sub))
                {
                    names.Add(animations.Items[i].Name);
                }
            }
            return names;
        }
    }
}
