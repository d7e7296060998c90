using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Overrides none of CH_Enemy's virtual methods; Start and Update do nothing.
/// </summary>
public class CH_MJEnemy : CH_Enemy
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
