/*
 * Gathers objects entering its trigger, skipping the enemy, DontColl, Player and null tags, then
 * after 0.1 seconds hands them to Enemy.Point or, when Pl is set, Player.pointsToUse, and
 * deactivates itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Poins : MonoBehaviour
{
    public GameObject[] Point;

    public UnityScript.Lang.Array ToUse = new UnityScript.Lang.Array();

    public Enemy Enemy;

    public bool Pl;

    public Player Player;

    public virtual void Start()
    {
    }

    public virtual void OnDisable()
    {
        // Emptying the list here means each activation starts collecting from nothing.
        ToUse.Clear();
        Point = (GameObject[]) ToUse.ToBuiltin(typeof(GameObject));
    }

    public virtual IEnumerator OnTriggerEnter(Collider C)
    {
        if (!(C.tag == "enemy" || C.tag == "DontColl" || C.tag == "Player" || C.tag == "null"))
        {
            ToUse.Add(C.gameObject);
            Point = (GameObject[]) ToUse.ToBuiltin(typeof(GameObject));
            yield return new WaitForSeconds(0.1f);
            if (!Pl) Enemy.Point = Point;
            else Player.pointsToUse = Point;
            gameObject.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
