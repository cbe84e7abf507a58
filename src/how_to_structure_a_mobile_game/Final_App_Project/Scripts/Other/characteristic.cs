/*
 * Unity component with empty Start, Update and Main methods, so attaching it changes nothing.
 */
using System;
using UnityEngine;

[Serializable]
public partial class characteristic : MonoBehaviour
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
