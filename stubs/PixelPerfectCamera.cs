// Replacement for the Pixel Perfect Camera component (not its code): a camera setting that
// PixelSnap reads, with only the two members it reads.
using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour
{
    public bool retroSnap;
    public float assetsPixelsPerUnit = 100;
}
