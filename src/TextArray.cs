using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Текстовый объект обертка для тестовых объектов.
/// </summary>
[Serializable]
public class TextArray {
    /// <summary>
    /// ссылки на объекты класа text
    /// </summary>
    public Text[] texts;
}
