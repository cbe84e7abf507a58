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
        Point = ((GameObject[]) ToUse.ToBuiltin(typeof(GameObject)));
        float length = -.5f;
        var value = tr.localScale;
        value.z = length;
        tr.localScale = (value);
        path = 0;
    }

    public virtual void FixedUpdate()
    {
        if (muve)
        {
            path += 2;
            if (!(path > 11))
            {
                var length = -path;
                var value = tr.localScale;
                value.z = length;
                tr.localScale = (value);
            }
        }
        else
        {
            tr.LookAt(player.transform);
            dist = Vector3.Distance(tr.position, player.transform.position);
            path += .5f;
            if (!(path > dist * 1.15f))
            {
                var length = -path;
                var value = tr.localScale;
                value.z = length;
                tr.localScale = (value);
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
            this.Enemy.pointsToUse = ((GameObject[]) ToUse.ToBuiltin(typeof(GameObject)));
            yield return new WaitForSeconds((float) 1);
            tr.gameObject.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
