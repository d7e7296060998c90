/*
 * Holds data for a word object: two rank values, a flag and its text. It has no behaviour.
 */
using UnityEngine;

public class IdiomEliminateWord : MonoBehaviour
{
    public int Rank { get; set; }
    public int RankSelf { get; set; }
    public bool isFirstEnter { get; set; }
    public string TextStr { get; set; }

    void Start()
    {
    }
}
