/*
 * Unity component whose Weapon method broadcasts damage to target and its children, can spawn
 * Runepref named RuneS at target's pose, plays clip through Sorce, then deactivates its own
 * GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public partial class weapon : MonoBehaviour
{
    public GameObject target;

    public GameObject Runepref;

    public bool DamXF;

    public bool DamTF;

    public bool Rune;

    public string RuneS;

    public int DamH;

    public int DamS;

    public GameObject Select;

    public int Active;

    public Sprite sprite;

    public AudioClip clip;

    public AudioSource Sorce;

    public TextMesh Sh;

    public TextMesh Hl;

    public TextMesh Act;

    public GameObject damText;

    public virtual void Start()
    {
    }

    public virtual void Weapon()
    {
        // Packs DamS as x and DamH as y, so one message carries both values.
        if (DamXF) target.BroadcastMessage("DamS", new Vector2(DamS, DamH));
        if (DamTF) target.BroadcastMessage("DamH", DamH);
        if (Rune)
        {
            GameObject Runeins = (GameObject) Instantiate(Runepref, target.transform.position,
                target.transform.rotation);
            Runeins.name = RuneS;
        }

        Sorce.clip = clip;
        Sorce.Play();
        // This runs last, so an exception in an earlier step leaves this object active.
        gameObject.active = false;
    }

    public virtual void Main()
    {
    }
}
