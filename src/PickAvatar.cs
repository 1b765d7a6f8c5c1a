using UnityEngine;

/// <summary>
/// Avatar chooser opened from the profile; avatar i is the sprite Resources/ImageAvatar/ava{i}.
/// </summary>
public class PickAvatar : MonoBehaviour
{
    public InfoCharacterController _infoCha;

    public void OnclickAvatar(int idAvatar)
    {
        GameManager.idAvatar = idAvatar;
        _infoCha.SetAvatar();
        Destroy(gameObject);
    }
}
