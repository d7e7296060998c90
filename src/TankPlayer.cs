/*
 * Names a player tank and caches its required Tank component in Awake for other scripts.
 */
using UnityEngine;

[RequireComponent(typeof(Tank))]
public class TankPlayer : MonoBehaviour
{
    public string Name;
    public bool IsMine = false;

    [HideInInspector]
    public Tank tank;
    
    private void Awake()
    {
        tank = GetComponent<Tank>();
    }
	
	private void Start ()
	{
	}
}
