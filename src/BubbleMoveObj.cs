/*
 * Sets a flag on the first collision with an object tagged Wall and ignores other tags;
 * BubbleMove.SetLineMove clears it through SetIsFirstEnter when a bubble is reused.
 */
using UnityEngine;

public class BubbleMoveObj : MonoBehaviour {

    private bool isFirstEnter;

	void Start () {
        this.isFirstEnter = false;
    }

    public void SetIsFirstEnter(bool isEnter) {
        this.isFirstEnter = isEnter;
    }

    public void OnCollisionEnter(Collision collision) {
        switch (collision.gameObject.tag) {
            case "Wall":
                Debug.Log("collision.gameObject.tag: " + collision.gameObject.tag);
                if (!isFirstEnter) {
                    this.isFirstEnter = true;
                }
                break;
            default:
                break;
        }
    }
}
