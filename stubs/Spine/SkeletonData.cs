// Stand-in for the Spine runtime (spine-csharp): skeleton data with placeholder animations, events and bones.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                Array.Resize(ref Items, Count * 2);
            }
            Items[Count++] = item;
        }
    }

    /// <summary>
    /// The art is missing, so every skeleton is a placeholder: it answers any animation name with an
    /// animation of DefaultDuration seconds, and any event name looked up with an event that every
    /// animation raises halfway through, in the order the names were first looked up.
    /// </summary>
    public class SkeletonData
    {
        public static float DefaultDuration = 1f;

        internal ExposedList<Animation> animations = new ExposedList<Animation>();
        internal ExposedList<EventData> events = new ExposedList<EventData>();

        public ExposedList<Animation> Animations
        {
            get { return animations; }
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException("animationName");
            }
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations.Items[i].name == animationName)
                {
                    return animations.Items[i];
                }
            }
            Animation animation = new Animation(animationName, DefaultDuration);
            animations.Add(animation);
            for (int i = 0; i < events.Count; i++)
            {
                animation.Events.Add(new Event(animation.duration / 2f, events.Items[i]));
            }
            return animation;
        }

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null)
            {
                throw new ArgumentNullException("eventDataName");
            }
            for (int i = 0; i < events.Count; i++)
            {
                if (events.Items[i].name == eventDataName)
                {
                    return events.Items[i];
                }
            }
            EventData data = new EventData(eventDataName);
            events.Add(data);
            for (int i = 0; i < animations.Count; i++)
            {
                animations.Items[i].Events.Add(new Event(animations.Items[i].duration / 2f, data));
            }
            return data;
        }
    }

    public class Animation
    {
        internal string name;
        internal float duration;
        /// <summary>The art's event keys, each at its Time into the animation.</summary>
        public readonly List<Event> Events = new List<Event>();

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }

    public class EventData
    {
        internal string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public class Event
    {
        internal EventData data;

        public Event(EventData data)
        {
            this.data = data;
        }

        public Event(float time, EventData data) : this(data)
        {
            Time = time;
        }

        public float Time { get; }

        public EventData Data
        {
            get { return data; }
        }
    }

    public class Bone
    {
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class Skeleton
    {
        internal SkeletonData data;
        internal float a = 1f;
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public float A
        {
            get { return a; }
            set { a = value; }
        }

        public bool FlipX { get; set; }
        public bool FlipY { get; set; }

        /// <summary>
        /// A placeholder skeleton has every bone asked for, at the origin.
        /// </summary>
        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                _bones.Add(boneName, bone);
            }
            return bone;
        }

        public void SetToSetupPose()
        {
            foreach (Bone bone in _bones.Values)
            {
                bone.X = 0f;
                bone.Y = 0f;
            }
        }

        public void UpdateWorldTransform()
        {
        }

        /// <summary>
        /// A placeholder skeleton has no slots or attachments, so no skin changes how it looks.
        /// </summary>
        public void SetSkin(string skinName)
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }
}
