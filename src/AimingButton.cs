/*
 * Each frame, sizes and places the attached GUITexture from the screen size, then shows AimTexture
 * when a touch begins on it and AimNot for any other touch.
 */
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
        Rect inset = GetComponent<GUITexture>().pixelInset;
        inset.width = Screen.width / wid;
        inset.height = Screen.height / heig;
        // Screen.width / 2 halves as integers first, so an 801-pixel width with posx 2 gives 400 /
        // 2 = 200.
        inset.x = Screen.width / 2 / posx;
        inset.y = Screen.height / 2 / posy;
        GetComponent<GUITexture>().pixelInset = inset;

        // The last touch in the loop sets the texture, and with no touches the texture stays as it
        // was.
        for (int i = 0; i < Input.touchCount; i++)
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
