/*
 * Moves its object last among its siblings whenever it is enabled, so it draws on top.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour {
    void OnEnable() {
        transform.SetAsLastSibling();
    }
}
