/*
 * A status that is only visual: showing or hiding its renderer also shows or hides its first
 * child.
 */
using Spine.Unity.Modules;
using UnityEngine;

namespace Framework.Status
{
    public class GraphicStatus : BaseStatus
    {
        public override void SetActiveRenderer(bool active)
        {
            base.SetActiveRenderer(active);

            transform.GetChild(0).gameObject.SetActive(active);
        }
    }
}
