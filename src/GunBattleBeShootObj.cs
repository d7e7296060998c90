/*
 * Holds a parent GameObject reference, assigned through the Inspector.
 */
using UnityEngine;

public class GunBattleBeShootObj : MonoBehaviour {
    public GameObject parentObj;
}
