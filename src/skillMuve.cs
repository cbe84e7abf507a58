/*
 * Highlights the skill's sprite when it is selected and, when it is used, swaps the positions of
 * player and the given target while playing clip.
 */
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
        if (b)
        {
            Color tmp = spriteR.color;
            tmp.a = 1;
            spriteR.color = tmp;
            // Only activation passes cost to Player, and deactivation just lowers the alpha.
            player.GetComponent<Player>().skillCost = cost;
        }
        else
        {
            Color temp = spriteR.color;
            temp.a = 0.9f;
            spriteR.color = temp;
        }
    }

    public void Skill(GameObject target)
    {

        // The player's position is saved first because it is overwritten before target takes it.
        Vector3 tmp = player.transform.position;
        player.transform.position = target.transform.position;
        Sorce.clip = clip;
        Sorce.Play();
        target.transform.position = tmp;
    }
}
