/*
 * Once a second, switches the object off when the player is more than 40 units ahead of it in z,
 * or after ten checks. OnEnable resets the count, so a re-enabled object gets a fresh ten seconds.
 */
using System.Collections;
using UnityEngine;

public class DeactivateWhenFarAway : MonoBehaviour {
    public DODGameController gameController;
    private Transform myTransform;
    private float lifeTimer;

    private void OnEnable() {
        myTransform = transform;
        lifeTimer = 0;
        StartCoroutine(KillCoroutine());
    }

    private IEnumerator KillCoroutine() {
        while (true) {
            yield return new WaitForSeconds(1);
            lifeTimer++;
            if (gameController.playerTransform.position.z - myTransform.position.z > 40 || lifeTimer >= 10) {
                gameObject.SetActive(false);
            }
        }
    }
}
