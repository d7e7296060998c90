/*
 * Reacts to a pin's collisions: on first hitting an object tagged StickPinHousing or StickPinPin
 * it freezes and sleeps its own Rigidbody, sends PIN_STICK or PIN_PIN with the value 1 through
 * Facadex, and plays a sound.
 */
using UnityEngine;

/// <summary>
/// Pins trigger.
/// </summary>
public class PinsTrigger : MonoBehaviour
{
	/// <summary>
	/// Per-instance flags, one per tag, so each kind of hit is reported at most once, but one pin
	/// can report both.
	/// </summary>
	private bool isHousing;
	private bool isPin;

	private void OnCollisionEnter(Collision collision)
	{
		switch (collision.gameObject.tag)
		{
			case "StickPinHousing":
				if (!isHousing)
				{
					isHousing = true;
					// FreezeAll plus Sleep stops the pin in place; it needs a Rigidbody on the
					// same object, or GetComponent returns null and this throws.
					gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll; 
					gameObject.GetComponent<Rigidbody> ().Sleep ();
					Facadex.Instance.SendNotification("PIN_STICK", 1);
					FxAudioSystem.Instance.PlayAudio( FilesManager.Instance.GetFile<AudioClip>("STIC_FIRE"));
				}
				break;
			case "StickPinPin":
				if (!isPin)
				{
					isPin = true;
					// Freezes the pin where it touched the other pin before the PIN_PIN
					// notification goes out.
					gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll; 
					gameObject.GetComponent<Rigidbody> ().Sleep ();
					Facadex.Instance.SendNotification("PIN_PIN", 1);
					FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BOTTLEFALL"));
				}
				break;
		}
	}
}
