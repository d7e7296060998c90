using UnityEngine;
using DG.Tweening;

public class BearNav : MonoBehaviour {

    private Transform bear;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
