/*
 * Holds the clips that Attack picks from; physical attacks use indices 0 to 2.
 */
using UnityEngine;

public class CombatSoundManager : MonoBehaviour
{
    public AudioClip[] soundEffects;
}
