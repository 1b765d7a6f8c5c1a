using Spine.Unity;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Dresses the hero's skeleton in an equipment set: set id 1 to 3 picks the skin "set 1" to
    /// "set 3", the names the hero screens use.
    /// </summary>
    public class EquipmentController : MonoBehaviour
    {
        private SkeletonAnimation _skeleton;

        private void Awake()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
        }

        public void Apply(int skinId)
        {
            if (_skeleton == null)
            {
                return;
            }

            _skeleton.Skeleton.SetSkin("set " + skinId);
            _skeleton.Skeleton.SetSlotsToSetupPose();
        }
    }
}
