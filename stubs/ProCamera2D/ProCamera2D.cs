// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): camera settings held as plain values; nothing moves or shakes.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    // The scenes that filled these lists are missing, so each starts with as many entries as the
    // game indexes: one camera target, two shake presets, one room.

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget> { new CameraTarget() };
        public bool FollowHorizontal = true;
    }

    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ShakePreset
    {
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        private static ProCamera2DShake _instance;

        public List<ShakePreset> ShakePresets = new List<ShakePreset> { new ShakePreset(), new ShakePreset() };

        private Vector3 _posCam;

        public static ProCamera2DShake Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ProCamera2DShake>();
                }
                if (_instance == null)
                {
                    _instance = new GameObject("ProCamera2DShake").AddComponent<ProCamera2DShake>();
                }
                return _instance;
            }
        }

        public void Shake(ShakePreset preset)
        {
        }

        /// <summary>
        /// Moves the position the camera shakes around.
        /// </summary>
        public void SetValuePosCam(Vector3 position)
        {
            _posCam = position;
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room> { new Room() };
    }

    public class Room
    {
        public Vector2 Dimensions;
    }
}
