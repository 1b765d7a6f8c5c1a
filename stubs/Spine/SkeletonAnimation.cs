// Stand-in for the Spine runtime for Unity (spine-unity): skeleton components that play placeholder animations.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
    }

    /// <summary>
    /// Holds no skeleton file (the art is missing): its data is a placeholder skeleton.
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        [NonSerialized]
        private SkeletonData _skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_skeletonData == null)
            {
                _skeletonData = new SkeletonData();
            }
            return _skeletonData;
        }

        internal static SkeletonData DataOf(SkeletonDataAsset asset)
        {
            return asset != null ? asset.GetSkeletonData(false) : new SkeletonData();
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public float timeScale = 1f;
        public bool clearStateOnDisable;

        [NonSerialized]
        private Skeleton _skeleton;
        [NonSerialized]
        private AnimationState _state;

        [field: NonSerialized]
        public event UpdateBonesDelegate UpdateLocal;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize();
                return _state;
            }
        }

        public void ClearState()
        {
            if (_state != null)
            {
                _skeleton.SetToSetupPose();
                _state.ClearTracks();
            }
        }

        private void Initialize()
        {
            if (_state == null)
            {
                // In spine-unity, a null skeletonDataAsset leaves the skeleton and state null.
                // This stub builds both from an empty placeholder instead.
                SkeletonData data = SkeletonDataAsset.DataOf(skeletonDataAsset);
                _skeleton = new Skeleton(data);
                _state = new AnimationState(data);
            }
        }

        private void Update()
        {
            // spine-unity's Update also applies the state to the skeleton and updates world
            // transforms. Here nothing is posed, so bones keep what SetPosition gives them.
            AnimationState.Update(Time.deltaTime * timeScale);
            if (UpdateLocal != null)
            {
                UpdateLocal(this);
            }
        }

        private void OnDisable()
        {
            if (clearStateOnDisable)
            {
                ClearState();
            }
        }
    }

    /// <summary>
    /// The UI skeleton. The scenes that set startingAnimation are missing, so it starts on a looping
    /// "idle", as the screens that read GetCurrent(0) expect a current entry.
    /// </summary>
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public string initialSkinName;
        public string startingAnimation = "idle";
        public bool startingLoop = true;

        [NonSerialized]
        private Skeleton _skeleton;
        [NonSerialized]
        private AnimationState _state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        /// <summary>
        /// Builds a new skeleton and state from skeletonDataAsset; handlers on the old state are lost.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite)
            {
                return;
            }
            SkeletonData data = SkeletonDataAsset.DataOf(skeletonDataAsset);
            _skeleton = new Skeleton(data);
            _state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                _state.SetAnimation(0, startingAnimation, startingLoop);
            }
        }

        /// <summary>
        /// Empty here, whereas spine-unity rebuilds the graphic's mesh from the skeleton.
        /// </summary>
        public void UpdateMesh()
        {
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    public static class SkeletonExtensions
    {
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            // Spine reads the bone's world position. Here bones hold only X and Y, which stand for
            // it.
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.X, bone.Y, 0f));
        }

        public static void SetPosition(this Bone bone, Vector3 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }
    }

    public class SpineAnimation : PropertyAttribute
    {
        public string dataField = "";
    }

    public class SpineBone : PropertyAttribute
    {
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonGhost : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
