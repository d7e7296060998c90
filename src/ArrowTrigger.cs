/*
 * Unity component that stores one integer tick id, read and written through TickId.
 */
using UnityEngine;

public class ArrowTrigger : MonoBehaviour {

    private int tickId;

    public int TickId
    {
        get
        {
            return tickId;
        }

        set
        {
            tickId = value;
        }
    }
}
