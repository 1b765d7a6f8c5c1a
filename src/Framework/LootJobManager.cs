/*
 * On each "endwave" message, gathers item colliders in a circle around the first hero's movement
 * bound center. Then, for each AI-enabled hero, it keeps only the items inside that hero's own
 * movement bound, orders them nearest first and hands the list to the hero's loot state with
 * looting switched on. Each hero gets a fresh copy of the shared overlap result, so removals for
 * one hero do not affect another.
 */
using Framework.Character;
using TelraNor.EventSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class LootJobManager : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _itemMask;

        [SerializeField]
        [Range(0, 20)]
        private float _lootDistance;

        private void OnEnable()
        {
            Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnEndWave(List<GameObject> heroes)
        {
            if (heroes == null || heroes.Count == 0)
                return;

            // The search circle is centered on the first hero's bound only; items farther than
            // _lootDistance from that point are considered for no hero.
            Vector3 center = heroes[0].GetComponent<Actor>().MovementEngine.MovementBound.Center;
            Collider2D[] items = Physics2D.OverlapCircleAll(center, _lootDistance, _itemMask);

            for (int i = 0; i < heroes.Count; i++)
            {
                GameObject hero = heroes[i];
                Actor actor = hero.GetComponent<Actor>();
                // Heroes with AI disabled get no loot list, and their loot state is left
                // untouched.
                if (actor.EnableAI == false)
                    continue;

                List<Collider2D> itemList = new List<Collider2D>(items.Length);
                itemList.AddRange(items);

                // Walking backwards lets RemoveAt drop entries without shifting the ones still to
                // be checked.
                for (int j = itemList.Count - 1; j >= 0; j--)
                {
                    Collider2D item = itemList[j];
                    if (item != null)
                    {
                        if (actor.MovementEngine.MovementBound.Contains(item.transform.position) == false)
                        {
                            itemList.RemoveAt(j);
                        }
                    }
                }

                SortItemDistance(hero.transform.position, itemList);

                actor.GetState<ActorLootState>().Items = itemList;
                actor.GetState<ActorLootState>().IsLooting = true;
            }
        }

        // Sort order by distance, nearest first.
        private void SortItemDistance(Vector3 pos, List<Collider2D> items)
        {
            // Pass i moves element i+1 down through the sorted prefix by adjacent swaps on squared
            // distance, which keeps the order without square roots. Example: distances 9,1,4
            // become 1,9,4 after pass 0 and 1,4,9 after pass 1.
            for (int i = 0; i < items.Count - 1; i++)
            {
                for (int j = i + 1; j > 0; j--)
                {
                    float prevItem = Vector3.SqrMagnitude(items[j - 1].transform.position - pos);
                    float nextItem = Vector3.SqrMagnitude(items[j].transform.position - pos);

                    if (prevItem > nextItem)
                    {
                        var temp = items[j - 1];
                        items[j - 1] = items[j];
                        items[j] = temp;
                    }
                }
            }
        }

        private static int[] InsertionSort(int[] inputArray)
        {
            for (int i = 0; i < inputArray.Length - 1; i++)
            {
                for (int j = i + 1; j > 0; j--)
                {
                    if (inputArray[j - 1] > inputArray[j])
                    {
                        int temp = inputArray[j - 1];
                        inputArray[j - 1] = inputArray[j];
                        inputArray[j] = temp;
                    }
                }
            }
            return inputArray;
        }
    }
}
