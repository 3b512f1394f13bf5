/*
 * Shows a fill fraction as the transform's x scale, keeping its y and z.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour {

	public float Value {
		get { return transform.localScale.x; }
		set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
	}
}
