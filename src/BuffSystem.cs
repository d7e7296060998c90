/*
 * Keeps a list of buffs and calls Tick on each of them every frame. The static instance is
 * whichever BuffSystem ran Awake last.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffSystem : MonoBehaviour
{
    static BuffSystem _instance;
    public static BuffSystem Instance { get => _instance; set => _instance = value; }
    public List<BaseBuff> _buffSystem = new List<BaseBuff>();
    public BUFFType buffChoose;
    private void Awake()
    {
        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (_buffSystem.Count > 0)
        {
            for (int i = 0; i < _buffSystem.Count; i++)
            {
                _buffSystem[i].Tick();
            }
        }
    }
}
/// <summary>
/// Serializable pair of a buff type and a GameObject, so both can be set in the inspector.
/// </summary>
[System.Serializable]
public class Buff
{
    public BUFFType buffType;
    public GameObject callBack;
}
