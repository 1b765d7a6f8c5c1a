/*
 * Sets the movement bound from the spawn position: the y limits are fixed, and the x limits come
 * from whichever of three shifted sections contains the object's x.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Util
{
    public class SetBoundByPosition : MonoBehaviour
    {
        void Awake()
        {
            BaseMovementEngine me = GetComponent<BaseMovementEngine>();
            Vector3 myPos = transform.position;
            const float step = (9.2f);
            const float level0XL = -5.5f;
            const float level0XH = 5.5f;
            const float level0YL = -4.4f;
            const float level0YH = 1.4f;
            const float levelSectionCount = 3;
            me.MovementBound.YLow = level0YL;
            me.MovementBound.YHigh = level0YH;
            for (int i = 0; i < levelSectionCount; ++i)
            {
                float xL = level0XL + step * i;
                float xH = level0XH + step * i;
                // The sections are [-5.5, 5.5], [3.7, 14.7] and [12.9, 23.9]; where they overlap
                // the later one wins, so x = 4 gets the second. If none contains x, the x bound is
                // left unchanged.
                if (xL <= myPos.x && myPos.x <= xH)
                {
                    me.MovementBound.XLow = xL;
                    me.MovementBound.XHigh = xH;
                }
            }
        }
    }
}
