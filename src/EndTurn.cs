/*
 * Button runs Game.EnamyTurn as a coroutine on this component, so Game must be assigned first.
 */
using System;
using UnityEngine;

[Serializable]
public class EndTurn : MonoBehaviour
{
    public void Start()
    {

    }

    public Game Game;
    
    public void Button()
    {
        StartCoroutine(Game.EnamyTurn());
    }
}
