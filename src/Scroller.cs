/*
 * Slides the object up the Y axis from its start position, wrapping back every tileSizeZ units.
 */
using UnityEngine;

public class Scroller : MonoBehaviour
{
    private Vector3 startPosition;
    public float scrollSpeed;
    public float tileSizeZ = 1f;
 
    void Start()
    {
        startPosition = transform.position;
    }
 
    void Update()
    {
        // Repeat wraps into [0, tileSizeZ): speed 0.5, size 1 and time 3 give 0.5.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
        transform.position = startPosition + Vector3.up * newPosition;
    }
}
