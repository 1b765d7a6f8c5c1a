/*
 * Wraps a child Spine SkeletonAnimation and adds animation sets, which map requested animation
 * names to replacement names so a character can swap its animations by keyword. Awake builds each
 * set's runtime dictionary, makes the first set current, and fills a lookup with that set's target
 * names. ChangeAnimation and EnsureSetAnimation check the lookup, map the name through the current
 * set, set the time scale from the "scale_speed" attribute for names containing "run", and pass
 * the result to the skeleton. Lock turns those two calls into no-ops, while their Force variants
 * ignore it. Tint and flash values are written through a reused MaterialPropertyBlock on the
 * skeleton's renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Framework.Attributes;

namespace Framework.Character
{
    public class AnimationEngine : MonoBehaviour
    {
        /// <summary>
        /// Index 0 is the default set, used by IsUsingDefaultSet and ChangeToDefaultAnimationSet.
        /// If the list is empty at Awake, it is filled from the skeleton data.
        /// </summary>
        [SerializeField]
        private List<AnimationSet> _animationSets;

        private AnimationSet _currentAnimationSet;

        private AttributeGroup _attributeGroup;

        private SkeletonAnimation _skeletonAnimation;

        private Renderer _renderer;

        /// <summary>
        /// This holds the names the animation calls accept. It is built once in Awake from the
        /// first set's target names, so later set changes leave it as it is.
        /// </summary>
        private HashSet<string> _animationLookup;

        /// <summary>
        /// One block is reused for every property write. Each write reads the renderer's current
        /// block first, so the tint and the flash amount do not erase each other.
        /// </summary>
        private MaterialPropertyBlock _propBlock;

        private const string SHADER_FIELD_FLASH_AMOUNT = "_FlashAmount";
        private const string SHADER_FIELD_TINT_COLOR = "_Color";

        public bool Lock { get; set; }

        public SkeletonAnimation Skeleton
        {
            get
            {
                return _skeletonAnimation;
            }
        }

        public bool IsCurrentAnimationComplete
        {
            get
            {
                return _skeletonAnimation.IsCurrentAnimationComplete();
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                return _skeletonAnimation.AnimationState;
            }
        }

        public float TimeScale
        {
            get
            {
                return _skeletonAnimation.timeScale;
            }
            set
            {
                _skeletonAnimation.timeScale = value;
            }
        }

        public bool ClearStateOnDisable
        {
            get
            {
                return _skeletonAnimation.clearStateOnDisable;
            }
            set
            {
                _skeletonAnimation.clearStateOnDisable = value;
            }
        }

        private void Awake()
        {
            _animationLookup = new HashSet<string>();
            _attributeGroup = GetComponent<AttributeGroup>();
            _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            // The renderer is taken from the object that holds the SkeletonAnimation, not from
            // this component's own object.
            _renderer = _skeletonAnimation.GetComponent<Renderer>();
            _propBlock = new MaterialPropertyBlock();

            if (_animationSets == null || _animationSets.Count == 0)
            {
                InitializeDefaultSet();
            }

            foreach (AnimationSet set in _animationSets)
            {
                set.InitializeRuntime();
            }
            // Every set must be initialized before this point, because AnimationNames reads the
            // dictionary that InitializeRuntime builds.
            _currentAnimationSet = _animationSets[0];
            foreach (string name in _animationSets[0].AnimationNames)
            {
                _animationLookup.Add(name);
            }
        }

        [ContextMenu("Initialize Default Animation Set")]
        private void InitializeDefaultSet()
        {
            if (_animationSets == null)
            {
                _animationSets = new List<AnimationSet>();
            }

            if (_animationSets.Count == 0)
            {
                _animationSets.Add(new AnimationSet());
            }

            // Each animation in the skeleton data is added mapped to itself under the keyword
            // "default". The method can also run from the inspector context menu, where it
            // rewrites the serialized first set.
            ExposedList<Spine.Animation> animations = GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false).animations;
            AnimationSet defaultSet = _animationSets[0];
            // Any swaps already in the first set are discarded, not merged.
            defaultSet.Clear();
            defaultSet.Keyword = "default";
            for (int i = 0; i < animations.Count; i++)
            {
                defaultSet.AddSwapAnimation(animations.Items[i].name, animations.Items[i].name);
            }
        }

        public void SetTintColorAlpha(float a)
        {
            // The tint goes through the per-renderer property block, as the flash amount below
            // does, so other renderers using the same material are unaffected.
            Color color = _renderer.sharedMaterial.GetColor(SHADER_FIELD_TINT_COLOR);
            // Only the alpha comes from the argument. RGB is read from the shared material's
            // _Color, not from the block, so any RGB written to the block earlier is replaced.
            color.a = a;
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetColor(SHADER_FIELD_TINT_COLOR, color);
            _renderer.SetPropertyBlock(_propBlock);
        }

        public void SetWhiteFadingAmount(float value)
        {
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetFloat(SHADER_FIELD_FLASH_AMOUNT, value);
            _renderer.SetPropertyBlock(_propBlock);
        }

        public void InterruptAnimation()
        {
            // Clearing state, then tracks, then returning to the setup pose stops the current
            // animation and leaves the skeleton in its neutral pose.
            _skeletonAnimation.ClearState();
            _skeletonAnimation.AnimationState.ClearTracks();
            _skeletonAnimation.Skeleton.SetToSetupPose();
        }

        public void ChangeAnimationSet(string key)
        {
            for (int i = 0; i < _animationSets.Count; i++)
            {
                // The first set whose keyword matches becomes current. If none matches, the
                // current set stays unchanged.
                if (_animationSets[i].Keyword.CompareTo(key) == 0)
                {
                    _currentAnimationSet = _animationSets[i];
                    break;
                }
            }
        }

        public bool IsUsingDefaultSet()
        {
            return _currentAnimationSet == _animationSets[0];
        }

        public void ChangeToDefaultAnimationSet()
        {
            _currentAnimationSet = _animationSets[0];
        }

        public void SetActiveRenderer(bool active)
        {
            _renderer.enabled = active;
        }

        public void ResetPose()
        {
            _skeletonAnimation.Skeleton.SetToSetupPose();
        }

        public void SetFlipX(bool flip)
        {
            _skeletonAnimation.Skeleton.FlipX = flip;
        }

        public void SetFlipY(bool flip)
        {
            _skeletonAnimation.Skeleton.FlipY = flip;
        }

        public float GetAnimationDuration(string name)
        {
            Spine.Animation animation = FindAnimation(name);
            if (animation != null)
            {
                return animation.Duration;
            }
            return 0f;
        }

        public Spine.Animation FindAnimation(string name)
        {
            // The name is looked up as given, without mapping through the current set;
            // GetAnimationDuration returns 0 when nothing is found.
            return _skeletonAnimation.SkeletonDataAsset.GetSkeletonData(false).FindAnimation(name);
        }

        public EventData FindEvent(string name)
        {
            return _skeletonAnimation.Skeleton.Data.FindEvent(name);
        }

        public Bone FindBone(string name)
        {
            return _skeletonAnimation.Skeleton.FindBone(name);
        }

        public void UpdateLocal(UpdateBonesDelegate update)
        {
            // Handlers are only added here, so each call adds another subscription that stays on
            // the skeleton.
            _skeletonAnimation.UpdateLocal += update;
        }

        public List<string> GetAnimationNamesContainString(string sub)
        {
            return _skeletonAnimation.GetAnimationNamesContainString(sub);
        }

        public bool IsPlaying(string name)
        {
            // Unlike FindAnimation, this maps the name through the current set before asking the
            // skeleton.
            return _skeletonAnimation.IsPlaying(GetSwapAnimation(name));
        }

        public void ChangeAnimation(string name, bool loop)
        {
            if (Lock)
            {
                return;
            }
            ForceChangeAnimation(name, loop);
        }

        public void ForceChangeAnimation(string name, bool loop)
        {
            // The requested name must be one of the first set's target names; any other name is
            // ignored without error.
            if (!_animationLookup.Contains(name))
            {
                return;
            }
            
            name = GetSwapAnimation(name);
            // The check runs on the swapped name, so any mapped name containing "run" gets the
            // speed-based time scale. Other animations leave the time scale as it is.
            if (name.Contains("run"))
            {
                TimeScale = _attributeGroup.GetAttributeValue("scale_speed");
            }
            _skeletonAnimation.ChangeAnimation(name, loop);
        }

        public bool EnsureSetAnimation(string name, bool loop = false)
        {
            if (Lock)
            {
                // While locked this reports success, so callers that wait for a true result are
                // not held back by the lock.
                return true;
            }
            return ForceEnsureSetAnimation(name, loop);
        }

        public bool ForceEnsureSetAnimation(string name, bool loop)
        {
            if (!_animationLookup.Contains(name))
            {
                // An unknown name also reports true, which callers cannot tell apart from a
                // successful set.
                return true;
            }
            
            name = GetSwapAnimation(name);
            if (name.Contains("run"))
            {
                TimeScale = _attributeGroup.GetAttributeValue("scale_speed");
            }
            return _skeletonAnimation.EnsureSetAnimation(name, loop);
        }

        private string GetSwapAnimation(string name)
        {
            if (name == null)
            {
                return null;
            }
            return _currentAnimationSet.GetSwapAnimation(name);
        }

        private bool HasSwapAnimation(string name)
        {
            if (name == null)
            {
                return false;
            }
            return _currentAnimationSet.HasAnimation(name);
        }

        [System.Serializable]
        private class SwappableAnimation
        {
            public string Original;

            public string NewAnimation;

            public SwappableAnimation(string original, string newAnimation)
            {
                Original = original;
                NewAnimation = newAnimation;
            }
        }

        /// <summary>
        /// Each set is a serialized list of original-to-replacement pairs edited in the inspector
        /// and turned into a dictionary at runtime.
        /// </summary>
        [System.Serializable]
        private class AnimationSet
        {
            [SerializeField]
            private string _keyword;

            [SerializeField]
            private List<SwappableAnimation> _swapAnimations;

            /// <summary>
            /// This dictionary stays null until InitializeRuntime runs, so HasAnimation,
            /// GetSwapAnimation and AnimationNames depend on Awake having run first.
            /// </summary>
            private Dictionary<string, string> _swapDict;

            public AnimationSet()
            {
                _swapAnimations = new List<SwappableAnimation>();
            }

            public string Keyword
            {
                get
                {
                    return _keyword;
                }
                set
                {
                    _keyword = value;
                }
            }

            public ICollection<string> AnimationNames
            {
                get
                {
                    // These are the replacement names, not the originals, and they are what fills
                    // the engine's lookup.
                    return _swapDict.Values;
                }
            }

            public void InitializeRuntime()
            {
                if (_swapAnimations != null)
                {
                    _swapDict = new Dictionary<string, string>();
                    foreach (SwappableAnimation swapAnimation in _swapAnimations)
                    {
                        // Dictionary.Add throws on a duplicate key, so each original name may
                        // appear only once per set.
                        _swapDict.Add(swapAnimation.Original, swapAnimation.NewAnimation);
                    }
                }
            }

            public void Clear()
            {
                // Only the serialized list is cleared; the runtime dictionary keeps its entries
                // until InitializeRuntime runs again.
                _swapAnimations.Clear();
            }

            public void AddSwapAnimation(string original, string swap)
            {
                _swapAnimations.Add(new SwappableAnimation(original, swap));
            }

            public bool HasAnimation(string name)
            {
                return _swapDict.ContainsKey(name);
            }

            public string GetSwapAnimation(string name)
            {
                // Example: if the set maps "run" to "run_angry", then "run" returns "run_angry",
                // while an unmapped "idle" is returned unchanged.
                if (_swapDict.ContainsKey(name))
                {
                    return _swapDict[name];
                }

                return name;
            }
        }
    }
}
