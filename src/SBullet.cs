/*
 * Enemy bullet: touching an object named Player returns it to EnemiesManager, and disabling it
 * zeroes and sleeps its Rigidbody so the next use starts at rest.
 */
using UnityEngine;

// SpaceShooter 小怪子弹
public class SBullet : Bullet 
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            EnemiesManager.Instance.RecycleBullet(gameObject);
        }
    }

    void OnDisable()
    {
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        gameObject.GetComponent<Rigidbody>().Sleep();
    }
}
