using UnityEngine;

namespace Prototype.NetworkLobby
{
    // The lobby's panels, hidden while a match is played (isInGame) and shown again after it.
    public class ScpLobbyTopPanel : MonoBehaviour
    {
        public bool isInGame = false;

        public void ToggleVisibility(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
