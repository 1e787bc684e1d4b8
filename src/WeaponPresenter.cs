/*
 * Spins the object about the vertical axis, even while timeScale is zero.
 */
using UnityEngine;
using UnityEngine.Events;

public class WeaponPresenter : MonoBehaviour {
	public float rotationSpeed = 60f;

	private void Update() {
		transform.Rotate(Vector3.down * Time.unscaledDeltaTime * rotationSpeed);
	}
}
