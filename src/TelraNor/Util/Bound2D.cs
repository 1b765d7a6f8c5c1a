/*
 * Serializable data holding four edge values: Center averages opposite edges and Contains tests
 * each edge inclusively.
 */
using System;
using UnityEngine;

namespace TelraNor.Util
{
    /// <summary>
    /// An axis-aligned rectangle in world units, edges included.
    /// </summary>
    [Serializable]
    public class Bound2D
    {
        [SerializeField]
        private float _xLow;

        [SerializeField]
        private float _xHigh;

        [SerializeField]
        private float _yLow;

        [SerializeField]
        private float _yHigh;

        public float XLow { get { return _xLow; } set { _xLow = value; } }

        public float XHigh { get { return _xHigh; } set { _xHigh = value; } }

        public float YLow { get { return _yLow; } set { _yLow = value; } }

        public float YHigh { get { return _yHigh; } set { _yHigh = value; } }

        public Vector3 Center
        {
            // For example, x from -2 to 4 gives centre x 1; z is always 0.
            get { return new Vector3((_xLow + _xHigh) / 2, (_yLow + _yHigh) / 2, 0); }
        }

        public bool Contains(Vector3 point)
        {
            // The edges are not checked for order, so with XLow above XHigh no point passes.
            return point.x >= _xLow && point.x <= _xHigh && point.y >= _yLow && point.y <= _yHigh;
        }
    }
}
