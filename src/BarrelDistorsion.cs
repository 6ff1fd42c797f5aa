using UnityEngine;
// The lens correction of one eye camera; the image effect that applies it is the renderer's.
public class BarrelDistorsion : MonoBehaviour {
	public float spheCorrection;
	public float chroCorrection;

	void Start() {
		spheCorrection = Settings.spheCorrection;
		chroCorrection = Settings.chroCorrection;
	}
}
