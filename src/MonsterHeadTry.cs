/*
 * Moves this object diagonally across GUICamera's view while it grows each frame. Start places it
 * at the screen's bottom-left corner, 10 units past the near clip plane. Update advances the
 * screen coordinates and converts them back to a world position.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterHeadTry : MonoBehaviour 
{
    public Camera GUICamera;
    public float headSpeed = 10;
    private Transform _transform;
    private Vector3 headPosition;
    private float guiScreenX;
    private float guiScreenY;
    //************************************
    // 开始
    //************************************
    public void Start()
    {
        headPosition = GUICamera.ScreenToWorldPoint(new Vector3(0, 0, GUICamera.nearClipPlane + 10));
        _transform = transform;
        _transform.position = headPosition;
    }


    //************************************
    //  更新
    //************************************
    public void Update()
    {
        // 缩放动画效果
        guiScreenX += 2*headSpeed * Time.deltaTime;
        // x grows twice as fast as y: at headSpeed 10, one second adds 20 pixels to x and 10 to y.
        // Scale grows by 0.001 per frame, so how fast it grows depends on frame rate.
        guiScreenY += 1*headSpeed * Time.deltaTime;
        headPosition = GUICamera.ScreenToWorldPoint(new Vector3(guiScreenX, guiScreenY, GUICamera.nearClipPlane + 10));
        _transform.position = headPosition;
        _transform.localScale = _transform.localScale + new Vector3(0.001f, 0.001f, 0.001f);
    }
}
