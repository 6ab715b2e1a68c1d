/*
 * Moves a projectile forward at a fixed speed and ends it either on its first collision or after
 * lifeTime seconds, spawning the explosion prefab in both cases. OnEnable resets the start time
 * and the cached transform each time the object is enabled. Removal goes through Spawner.Destroy.
 */
using System;
using UnityEngine;

[Serializable]
public class PaodanMissile : MonoBehaviour {
    public float speed = 10;
    public float lifeTime = 0.6f;
    public int harmDegree;

    public Transform explosion;

    private float spawnTime;

    private Transform tr;
    private BoxCollider _boxcollider;

    //************************************
    // 碰撞进入
    //************************************
    public void OnCollisionEnter(Collision collision)
    {
        Spawner.Destroy(gameObject);
        ContactPoint contact = collision.contacts[0];
        // The explosion is rotated so that its up axis points along the surface normal at the
        // first contact point.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Instantiate(explosion, contact.point, rot);
        
    }

    //************************************
    // 启动
    //************************************
    public void OnEnable()
    {
        tr = transform;
        _boxcollider = (BoxCollider)gameObject.GetComponent(typeof(BoxCollider));
        spawnTime = Time.timeSinceLevelLoad;
    }


    //************************************
    // 更新
    //************************************
    public void Update()
    {
        tr.position = tr.position + tr.forward * speed * Time.deltaTime;
        // Example: with lifeTime 0.6, an object enabled at t = 2.0 ends on the first frame at or
        // after 2.6, and the explosion takes tr's position and rotation at that moment.
        if (Time.timeSinceLevelLoad >= spawnTime + lifeTime)
        {
            Spawner.Destroy(gameObject);
            Instantiate(explosion, tr.position, tr.rotation);
        }
    }
}
