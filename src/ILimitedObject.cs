using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interface for managing the number of generated objects 
/// </summary>
public interface ILimitedObject
{
    /// <summary>
    /// Getter generated objects
    /// </summary>
    List<GameObject> listObj { get; set; }

    /// <summary>
    /// Installing the maximum number of objects
    /// </summary>
    void Set();

    /// <summary>
    /// Setting custom count
    /// </summary>
    void Set(int _count);

    /// <summary>
    /// Reset the maximum number of objects
    /// </summary>
    void ClearSet();

    /// <summary>
    /// The Spawn overloads follow the Set pattern: default count, custom count, and a clear call.
    /// </summary>
    void Spawn();

    void Spawn(int _count);

    void ClearSpawn();
}
