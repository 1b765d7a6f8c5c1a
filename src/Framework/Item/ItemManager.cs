using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Item
{
    /// <summary>
    /// Applies relics and red items. The status prefab at an item's id is added to the actor,
    /// and the status does what the item does; ids without a prefab do nothing.
    /// </summary>
    public class ItemManager : SingletonMonoBehaviour<ItemManager>
    {
        [SerializeField]
        private GameObject[] _items;

        public void AddItem(Actor actor, int itemId)
        {
            if (actor == null || actor.StatusEngine == null || _items == null
             || itemId < 0 || itemId >= _items.Length || _items[itemId] == null)
            {
                return;
            }

            actor.StatusEngine.AddStatus(gameObject, GetInstanceID(), _items[itemId]);
        }
    }
}
