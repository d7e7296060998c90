/*
 * Unity component with start and trigger-enter handlers, both with empty bodies.
 */
using UnityEngine;

public class BearRun_OrcTrg : MonoBehaviour
{
    #region 逻辑
	
    private void Start()
    {
	    	
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }
    #endregion

}
