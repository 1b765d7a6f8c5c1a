using UnityEngine;

/// <summary>
/// Marks an equipment slot with the item type it accepts.
/// </summary>
public class IndexController : MonoBehaviour
{
    public int index;
}
