using UnityEngine;

/// <summary>
/// A rune dropped in battle. The first hero to touch it raises "EatRune" with this rune; the
/// battle controller then plays EffRune on every living hero, shows textRune and applies Status.
/// </summary>
public class RuneController : MonoBehaviour
{
    public GameObject EffRune;
    public GameObject Status;
    public GameObject textRune;

    private bool _eaten;

    private void OnEnable()
    {
        _eaten = false;
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (!_eaten && target.gameObject.CompareTag("Hero"))
        {
            _eaten = true;
            EventManager.TriggerEvent("EatRune", this);
        }
    }
}
