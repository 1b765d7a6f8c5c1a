using UnityEngine;

/// <summary>
/// Marks an equipment slot with the levelID of the item worn there; -1 means the slot is empty.
/// </summary>
public class IndexItem : MonoBehaviour
{
    public int indexItem = -1;
}
