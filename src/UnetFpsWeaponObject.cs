using UnityEngine;
using UnityEngine.Networking;

public class UnetFpsWeaponObject : NetworkBehaviour {
    public GameObject player;
    public GameObject managerObject;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }

	void UNetVersion(){
	}

    /// <summary>
    /// Writes nothing and returns false, so this component never reports changed sync data.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        
    }
}
