/*
 * The component has an empty Start and an empty Update, so it adds no behaviour of its own.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {

    private void Start() {

    }

    private void Update() {

    }
}
