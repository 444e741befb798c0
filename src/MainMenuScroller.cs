using UnityEngine;

/// <summary>
/// Scrolls a menu backdrop left and wraps it by 2 * resetPoint, so the art must tile over 64 units
/// at the default.
/// </summary>
public class MainMenuScroller : MonoBehaviour {

	public float speed;
	public float resetPoint = 32f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = transform.position + Vector3.left * speed * Time.deltaTime;
		if(transform.position.x <= -resetPoint) {
			transform.position = transform.position + Vector3.right * resetPoint * 2;
		}
	}
}
