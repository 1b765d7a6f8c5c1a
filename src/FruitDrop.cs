/*
 * Reports a hero touching the fruit through the EatFruit event, then hides the fruit.
 */
using UnityEngine;
using Framework.Character;
public class FruitDrop : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D _target)
    {
        if(_target.gameObject.tag == "Hero")
        {
            EventManager.TriggerEvent("EatFruit", _target.GetComponent<Actor>());
            // Deactivating right after the event means the fruit is eaten once.
            this.gameObject.SetActive(false);
        }
    }
}
