using System;

/// <summary>
/// One upgrade parameter of a car; up is its level.
/// </summary>
[Serializable]
public class CarUpgrade
{
    public int up;
}
