using UnityEngine;
	
public class UiFloatingUpDownWave : MonoBehaviour
{
	
	public float speed = 5f;
	public float strength = 0.5f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += Vector3.up * Mathf.Sin (Time.time * speed) * strength * Time.deltaTime * 60f;
	}
}
