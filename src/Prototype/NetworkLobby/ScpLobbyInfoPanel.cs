/*
 * Shows the panel with a message and one button; a click runs the optional callback and then hides
 * the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    public class ScpLobbyInfoPanel : MonoBehaviour
    {
        public Text infoText;
        public Text buttonText;
        public Button singleButton;

        public void Display(string info, string buttonInfo, UnityEngine.Events.UnityAction buttonClbk)
        {
            infoText.text = info;
            buttonText.text = buttonInfo;
            // Clearing first keeps listeners from earlier Display calls from stacking up. The hide
            // listener is added last, so it runs after the callback.
            singleButton.onClick.RemoveAllListeners();
            if (buttonClbk != null)
            {
                singleButton.onClick.AddListener(buttonClbk);
            }
            singleButton.onClick.AddListener(delegate () { gameObject.SetActive(false); });
            gameObject.SetActive(true);
        }
    }
}
