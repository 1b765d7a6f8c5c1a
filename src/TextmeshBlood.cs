using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating number (damage, heal, pickup amount) spawned from a pool: it shows the value, rises
/// and goes back to the pool.
/// </summary>
public class TextmeshBlood : MonoBehaviour
{
    [SerializeField] private Text _text;
    [SerializeField] private float _rise = 0.8f;
    [SerializeField] private float _duration = 0.8f;

    public void SetValue(int value)
    {
        _text.text = value.ToString();
        transform.DOMoveY(transform.position.y + _rise, _duration).SetEase(Ease.OutQuad).OnComplete(() => PoolFactory.Despawn(gameObject));
    }
}
