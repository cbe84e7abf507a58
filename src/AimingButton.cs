using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[ExecuteInEditMode]
[Serializable]
public class AimingButton : MonoBehaviour
{
    private int touchCount = 0;
    public Texture2D AimTexture;
    public Texture2D AimNot;
    public float posx = 0.0f;
    public float posy = 0.0f;
    public float wid = 0.0f;
    public float heig = 0.0f;

    public void Update()
    {
        float x = Screen.width / wid;
        Rect t = GetComponent<GUITexture>().pixelInset;
        t.width = x;
        GetComponent<GUITexture>().pixelInset = t;
        float y = Screen.height / heig;
        Rect t2 = GetComponent<GUITexture>().pixelInset;
        t2.height = y;
        GetComponent<GUITexture>().pixelInset = t2;
        float testX = Screen.width / 2 / posx;
        Rect t1 = GetComponent<GUITexture>().pixelInset;
        t1.x = testX;
        GetComponent<GUITexture>().pixelInset = t1;
        float testY = Screen.height / 2 / posy;
        Rect t3 = GetComponent<GUITexture>().pixelInset;
        t3.y = testY;
        GetComponent<GUITexture>().pixelInset = t3;

        int i;
        for (i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest(touch.position))
            {
                touchCount++;
                GetComponent<GUITexture>().texture = AimTexture;
            }
            else
            {
                GetComponent<GUITexture>().texture = AimNot;
            }
        }
    }
}
