/*
 * Empty marker; SetPlayerModel takes its transform as damageParticlePlace.
 */
using UnityEngine;

public class DamageParticlePlace : MonoBehaviour
{
}
