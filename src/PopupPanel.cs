/*
 * Empty component; SoloLevels and CompetitionsLevels reference their popup objects through it.
 */
using UnityEngine;

public class PopupPanel : MonoBehaviour
{
}
