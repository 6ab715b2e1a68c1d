/*
 * Spawns projectiles from this object's position while firing is on and switches two muzzle-flash
 * renderers to match. StartFire and StopFire set the fire flag that Update polls, and Update fires
 * at most once every fireRate seconds using the prefab at weaponID, which Start takes from
 * MenuControl.currentBBID. turnOnBullet and turnOffBullet decide both whether shots spawn and
 * whether StartFire lights the flashes.
 */
using System;
using UnityEngine;

[Serializable]
public class MissileLauncher : MonoBehaviour
{

    public Rigidbody[] projectile;
    public Transform gunflash;
    public int speed = 20;
    public float fireRate = 0.2f;
    /// <summary>
    /// Earliest time since level load at which the next projectile may spawn.
    /// </summary>
    private float nextFire;

    private bool fire;
    private bool bulletIsOn = true;

    private int weaponID;

    private MeshRenderer flashLeftRender;
    private MeshRenderer flashRightRender;

    //************************************
    // 启动
    //************************************
    public void Start()
    {
        // 获取怪物效果
        flashLeftRender = (MeshRenderer)GameObject.Find("L_muzzleFlash").GetComponent(typeof(MeshRenderer));
        // GameObject.Find needs objects named L_muzzleFlash and R_muzzleFlash in the scene, and
        // both flashes start hidden.
        flashRightRender = (MeshRenderer)GameObject.Find("R_muzzleFlash").GetComponent(typeof(MeshRenderer));
        flashLeftRender.enabled = flashRightRender.enabled = false;
        changeWeapon(MenuControl.currentBBID);
    }

    //************************************
    // 更新 子弹效果
    //************************************
    public void Update()
    {
        if (fire == true)
        {
            if (Time.timeSinceLevelLoad > nextFire)
            {
                if (bulletIsOn)
                {
                    // Example: with fireRate 0.2, a shot at t = 1.0 sets nextFire to 1.2, so the
                    // next shot comes on the first frame after 1.2 s.
                    nextFire = Time.timeSinceLevelLoad + fireRate;
                    Rigidbody instantiatedProjectile = (Rigidbody)Instantiate(projectile[weaponID], transform.position, transform.rotation);
                    // The velocity is speed along the launcher's local z axis, turned into world
                    // space. IgnoreCollision stops the projectile from striking the root object's
                    // collider, and the projectile is destroyed after 0.3 s.
                    instantiatedProjectile.velocity = transform.TransformDirection(new Vector3(0, 0, speed));
                    Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);
                    Destroy(instantiatedProjectile.gameObject, 0.3f);
                }
            }
        }
    }


    //************************************
    // 开始开火 动画效果
    //************************************
    public void StartFire()
    {
        fire = true;
        if (bulletIsOn)
        {
            flashRightRender.enabled = true;
            flashLeftRender.enabled = true;

        }
    }


    //************************************
    // 停止 怪物动画开火效果
    //************************************
    public void StopFire()
    {
        fire = false;
        flashRightRender.enabled = false;
        flashLeftRender.enabled = false;
    }


    //************************************
    // 改变武器
    //************************************
    public void changeWeapon(int i)
    {
        // Update uses i directly as the index into projectile on the next shot, so it must be less
        // than the array's length.
        weaponID = i;
    }

    public void turnOnBullet()
    {
        bulletIsOn = true;
    }

    public void turnOffBullet()
    {
        bulletIsOn = false;
    }
}
