using UnityEngine;

namespace TelraNor
{
    public static class ExtensionTransform
    {
        /// <summary>
        /// Turns the transform about z so that its x axis points at the target.
        /// </summary>
        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            Vector3 direction = target - transform.position;
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
    }
}
