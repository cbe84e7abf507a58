using System;
using UnityEngine;

[Serializable]
public class GUItextreg : MonoBehaviour
{
    float pos_X = 0.0f;
    float pos_Y = 0.0f;
    int textSize;
    float scrinWidth = 0.0f;
    float scrinHeight = 0.0f;
    float BalansWidth = 0.0f;
    float BalansHeight = 0.0f;
    public void Start()//отвечает за позиционирование текста перевода
    {
        //запоминание стартового положения текста и его размера
        pos_X = GetComponent<GUIText>().pixelOffset.x;
        pos_Y = GetComponent<GUIText>().pixelOffset.y;
        textSize = GetComponent<GUIText>().fontSize;
        scrinWidth = Screen.width;
        scrinHeight = Screen.height;

        //устанавливает баланс позиции и размера для нового разрешения
        BalansWidth = 800 / scrinWidth;
        BalansHeight = 480 / scrinHeight;

        //двигает текст на экра
        Vector2 offset = GetComponent<GUIText>().pixelOffset;
        offset.x = pos_X / BalansWidth;
        offset.y = pos_Y / BalansHeight;
        GetComponent<GUIText>().pixelOffset = offset;

        //изменяет размер надписи
        GetComponent<GUIText>().fontSize = (int)(textSize / BalansHeight);
    }
}
