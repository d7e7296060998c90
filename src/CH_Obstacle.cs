/*
 * Moves an obstacle from spawnPosition toward deathPosition and hands it back through
 * recycleDelegate on arrival. Alive must be called after both positions are set. Touching the
 * player costs the player 50 health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CH_Obstacle : MonoBehaviour
{
    public delegate void RecycleDelegate(GameObject obj);

    [HideInInspector]public Vector3 spawnPosition;  //  起始动作位置
    [HideInInspector] public Vector3 deathPosition;  //  终结位置
    public RecycleDelegate recycleDelegate; //  回收动作
    
    //  障碍物启动入口
    public void Alive()
    {
        transform.position = spawnPosition;

        StartCoroutine(Moving());

    }

    //  描述发射后运动状态
    IEnumerator Moving()
    {
        while(Vector3.Distance(transform.position, deathPosition) > 0.3f)
        {
            // Moves along +z at 5 units per second, so deathPosition must lie ahead on z for the
            // 0.3 distance check to end the loop.
            transform.position = transform.position + new Vector3(0, 0, 5) * Time.deltaTime;
            // Spins 5 degrees per frame, independent of frame time.
            transform.Rotate(new Vector3(5,0,0));

            yield return null;
        }
        Recycle();
    }

    //  障碍物回收动作
    private void Recycle()
    {
        // Without a delegate the obstacle just stays at its end position.
        if(recycleDelegate != null)
        {
            recycleDelegate(gameObject);
        }
    }

    //  检测碰撞
    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.CompareTag("Player"))
        {
            other.transform.GetComponent<HunterController>().Hp -= 50;
        }
    }
}
