/*
 * Two serializable enums: ammo kinds, and fire modes whose zero value is none.
 */
using System;

[Serializable]
public enum Ammo
{
    Magazines,
    Bullets,
}

[Serializable]
public enum fireMode
{
    none,
    semi,
    auto,
    burst,
    launcher,
}
