using System;
using UnityEngine;

[Serializable]
public class skillMuve : MonoBehaviour
{
    public GameObject target;
    public SpriteRenderer spriteR;
    public GameObject player;
    public int cost;
    public AudioClip clip;
    public AudioSource Sorce;

    public void Start()
    {
    }

    public void Active(bool b)
    {
        if (b == true)
        {
            Color tmp = spriteR.color;
            int aa = 1;
            tmp.a = aa;
            spriteR.color = tmp;
            player.GetComponent<Player>().skillCost = cost;
        }
        else
        {
            Color temp = spriteR.color;
            float tt = 0.9f;
            temp.a = tt;
            spriteR.color = temp;
        }
    }

    public void Skill(GameObject target)
    {

        Vector3 tmp = player.transform.position;
        Vector3 Temp = target.transform.position;
        player.transform.position = Temp;
        Sorce.clip = clip;
        Sorce.Play();
        target.transform.position = tmp;
    }
}
