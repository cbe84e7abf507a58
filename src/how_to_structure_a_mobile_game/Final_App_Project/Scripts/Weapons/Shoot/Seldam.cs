/*
 * Stretches a beam along its local z axis each physics step, toward the Player-tagged object or,
 * when muve is set, to a fixed length, and passes every non-excluded object it touches to the
 * Enemy as pointsToUse.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Seldam : MonoBehaviour
{
    public Transform tr;

    public GameObject player;

    public GameObject[] Point;

    public UnityScript.Lang.Array ToUse = new UnityScript.Lang.Array();

    public float dist;

    public float path;

    public Enemy Enemy;

    public bool muve;

    public int r;

    public virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    public virtual void OnDisable()
    {
        ToUse.Clear();
        Point = (GameObject[]) ToUse.ToBuiltin(typeof(GameObject));
        // Resetting scale z to -0.5 and path to 0 makes a re-enabled beam start short.
        var value = tr.localScale;
        value.z = -.5f;
        tr.localScale = value;
        path = 0;
    }

    public virtual void FixedUpdate()
    {
        if (muve)
        {
            path += 2;
            // path goes 2, 4 … 10 and is applied; at 12 the check fails, so the beam holds at -10
            // and stays active.
            if (!(path > 11))
            {
                var value = tr.localScale;
                value.z = -path;
                tr.localScale = value;
            }
        }
        else
        {
            tr.LookAt(player.transform);
            dist = Vector3.Distance(tr.position, player.transform.position);
            path += .5f;
            // With the player 10 units away the limit is 11.5: path reaches it on step 23 and is
            // still applied, then at 12 the object is deactivated.
            if (!(path > dist * 1.15f))
            {
                var value = tr.localScale;
                value.z = -path;
                tr.localScale = value;
            }
            else
            {
                tr.gameObject.active = false;
            }
        }
    }

    public virtual IEnumerator OnTriggerEnter(Collider C)
    {
        if (!(C.tag == "enemy" || C.tag == "DontColl" || C.tag == "Player" || C.tag == "null"))
        {
            ToUse.Add(C.gameObject);
            Enemy.pointsToUse = (GameObject[]) ToUse.ToBuiltin(typeof(GameObject));
            // The hit list is handed over at once; the one-second wait only delays deactivation.
            yield return new WaitForSeconds(1);
            tr.gameObject.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
