/*
 * Hides its GameObject secondsToDestroy seconds after it is enabled.
 */
using UnityEngine;

public class ExplosionDestroy : MonoBehaviour {

    [SerializeField]
    private float secondsToDestroy;

    private void OnEnable() {
        StartCoroutine("DestroyExplosion");
    }

    private void Start () {
        StartCoroutine("DestroyExplosion");
    }

    private System.Collections.IEnumerator DestroyExplosion() {
        yield return new WaitForSeconds(secondsToDestroy);

        // Deactivating rather than destroying lets the object be enabled and timed again.
        this.gameObject.SetActive(false);
    }
}
