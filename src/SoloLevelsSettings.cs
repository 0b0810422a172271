/*
 * Serializable record of one solo level's id, time limit, unlock state and best time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SoloLevelsSettings
{
    public int Id;
    public float TimeLimit;
    public bool Unlock;
    public float BestTime;
}
