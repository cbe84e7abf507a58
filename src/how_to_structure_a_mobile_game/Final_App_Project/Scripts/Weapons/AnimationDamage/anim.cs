/*
 * Unity component whose Start, Update and Main methods do nothing when called.
 */
using System;
using UnityEngine;

[Serializable]
public partial class anim : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
