/*
 * Runs a touch-driven tutorial pager. Each single-finger tap is raycast from the main camera:
 * hitting "tut" opens or closes the page box, and hitting "next" steps through list or, when t is
 * false, animates Scr and loads the scene named by next.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class Tutot : MonoBehaviour
{
    public GameObject[] list;

    public GameObject BOx;

    public int i;

    public bool once;

    public bool t;

    public string next;

    public GameObject Scr;

    public Tutot()
    {
        once = true;
        t = true;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // A held finger counts as one tap, because once stays false until the touch count stops
        // being exactly one.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            RaycastHit hit;
            if (once && Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.gameObject.name == "next")
                    if (t)
                    {
                        list[i].active = false;
                        // Past the last page it wraps: with three pages and i at 2, i + 1 equals
                        // 3, so i returns to 0 and the box is hidden.
                        if (i + 1 == list.Length)
                        {
                            list[i].active = false;
                            i = 0;
                            BOx.active = false;
                        }
                        else
                        {
                            i++;
                            list[i].active = true;
                        }
                    }
                    else StartCoroutine(Load());

                if (hit.collider.gameObject.name == "tut")
                    if (i > 0)
                    {
                        list[i].active = false;
                        BOx.active = false;
                        i = 0;
                    }
                    else
                    {
                        BOx.active = true;
                        list[i].active = true;
                    }

                // once is cleared after any raycast hit, even on objects other than "next" or
                // "tut".
                once = false;
            }
        }
        else once = true;
    }

    public virtual IEnumerator Load()
    {
        Scr.GetComponent<Animation>().Play("Screen");
        // The 0.4 second wait lets the "Screen" animation play before the scene is replaced.
        yield return new WaitForSeconds(.4f);
        Application.LoadLevel(next);
    }

    public virtual void Main()
    {
    }
}
