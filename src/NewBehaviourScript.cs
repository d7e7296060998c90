/*
 * Fills two large integer arrays in Start, logging Time.time around the fill. It then starts a
 * coroutine that waits for the frame to end and copies values below a threshold from the first
 * array into the second.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class NewBehaviourScript : MonoBehaviour
{

    public GameObject go;

    /// <summary>
    /// 100,000,000 ints at 4 bytes each is about 400 MB per array, allocated when the component is
    /// created.
    /// </summary>
    int[] arrayNumA = new int[100000000];

    int[] arrayNumB = new int[100000000];
    // Use this for initialization
    void Start()
    {
        Debug.Log(Time.time);

        for (int i = 0; i < arrayNumA.Length; i++)
        {
            arrayNumA[i] = i;

            arrayNumB[i] = i;
        }


        Debug.Log(Time.time);
        StartCoroutine(ForArithmeticB());

    }

    private System.Collections.IEnumerator ForArithmetic()
    {

        yield return new WaitForEndOfFrame();

        Debug.Log(Time.time);

        var query = from items in arrayNumA
                    where items < 90000000
                    select items;

        Debug.Log(Time.time);
    }
    private System.Collections.IEnumerator ForArithmeticB()
    {

        yield return new WaitForEndOfFrame();

        Debug.Log(Time.time);

        for (int i = 0; i < arrayNumA.Length; i++)
        {
            // Indices 0 to 89,999,999 pass, since A holds its own index; the last 10,000,000 are
            // skipped.
            if (arrayNumA[i] < 90000000)
            {
                arrayNumB[i] = arrayNumA[i];
            }
        }

        Debug.Log(Time.time);
    }
    // Update is called once per frame
    void Update()
    {
    }

}
