/*
 * Places effects on a mesh's vertices and moves them with the mesh each frame: Start creates one
 * transform per vertex, and Update copies each vertex's world position onto its transform.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Util
{
    public class SpawnOnMesh : MonoBehaviour
    {
        [SerializeField]
        private MeshRenderer _meshRenderer;
        [SerializeField]
        private MeshFilter _meshFilter;
        [SerializeField]
        private GameObject _effect;

        private Vector3[] _vertices;

        private Transform _trans;
        private Mesh _mesh;
        private List<Transform> _effects;

        private void Start()
        {
            _effects = new List<Transform>();
            _trans = transform;
            _mesh = _meshFilter.mesh;
            _vertices = _mesh.vertices;
            for (int i = 0; i < _vertices.Length; ++i)
            {
                Vector3 worldPos = _trans.TransformPoint(_vertices[i]);
                // About one vertex in ten gets a pooled effect; the rest get an empty object, so
                // the list stays index-aligned with the vertex array.
                if (MathUtils.RandomBoolean(0.1f))
                {
                    Transform effect = PoolFactory.Spawn(_effect, worldPos, Quaternion.identity).transform;
                    _effects.Add(effect);
                }
                else
                {
                    Transform effect = new GameObject().transform;
                    _effects.Add(effect);
                }
            }
        }

        private void Update()
        {
            _vertices = _mesh.vertices;
            // The effect list is indexed by vertex, so the vertex count must not grow after Start.
            for (int i = 0; i < _vertices.Length; ++i)
            {
                _effects[i].position = _trans.TransformPoint(_vertices[i]);
            }
        }
    }
}
