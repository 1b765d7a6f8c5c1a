using UnityEngine;

/// <summary>
/// The parallax layers of a stage background and the parent of its obstacles.
/// </summary>
public class BackgroundGP : MonoBehaviour
{
    public Transform _After;
    public Transform _Land;
    public Transform _Middle;
    public Transform _Obstacle;
}
