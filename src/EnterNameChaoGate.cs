using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks a new online player for a name, then registers the player through the profile.
/// </summary>
public class EnterNameChaoGate : MonoBehaviour
{
    public InfoCharacterController _InfoChar;
    public InputField inputName;

    public void OnclickOk()
    {
        string name = inputName.text.Trim();
        if (name.Length == 0)
        {
            return;
        }
        _InfoChar.AcceptName(name);
        Destroy(gameObject);
    }
}
