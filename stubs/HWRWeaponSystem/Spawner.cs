// Stand-in for the tank kit's Spawner (HWRWeaponSystem): a scene object that brings in AI tanks over time, written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

namespace HWRWeaponSystem
{
    // Every SpawnInterval it places a tank of its team near itself while fewer than MaxSpwawnNow of
    // its tanks are alive and fewer than MaxSpwawn have come in all. The tank is a copy of
    // ObjectSpawn, or a plain tank when the scene gives none. With no team set, a spawner whose
    // name holds "Enemy" is the enemy's and any other is the player's. GameOver stops it and halts
    // its tanks.
    public class Spawner : MonoBehaviour
    {
        public GameObject ObjectSpawn;
        public int MaxSpwawnNow = 3;
        public int MaxSpwawn = 10;
        public float SpawnInterval = 3f;
        public float Radius = 10f;
        public string Team;

        readonly List<Tank> alive = new List<Tank>();
        int spawned;
        float wait;
        bool over;

        void Awake()
        {
            if (string.IsNullOrEmpty(Team)) Team = name.Contains("Enemy") ? "Enemy" : "Player";
            wait = SpawnInterval;
        }

        void Update()
        {
            if (over) return;
            alive.RemoveAll(t => t == null || t.Dead);
            if (spawned >= MaxSpwawn || alive.Count >= MaxSpwawnNow) return;
            wait -= Time.deltaTime;
            if (wait > 0f) return;
            wait = SpawnInterval;
            Spawn();
        }

        void Spawn()
        {
            Vector3 offset = Random.insideUnitSphere * Radius;
            offset.y = 0f;
            GameObject go;
            if (ObjectSpawn != null) go = Instantiate(ObjectSpawn, transform.position + offset, transform.rotation);
            else
            {
                go = new GameObject(Team + "Tank" + spawned);
                go.transform.position = transform.position + offset;
                go.transform.rotation = transform.rotation;
            }
            Tank tank = (Tank)go.GetComponentNoCreate(typeof(Tank)) ?? go.AddComponent<Tank>();
            tank.Team = Team;
            tank.AI = true;
            spawned++;
            alive.Add(tank);
        }

        public void GameOver()
        {
            over = true;
            foreach (Tank t in alive) if (t != null) t.Frozen = true;
        }
    }
}
