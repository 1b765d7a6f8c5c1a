// Stand-in for Arc Reactor (ArcReactor_Arc): the arc's shape transforms, held; nothing is drawn.
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
    public Transform[] shapeTransforms = new Transform[2];
}
