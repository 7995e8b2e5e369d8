using UnityEngine;

public class Galaxy_Rotation_01 : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Minus 10 degrees per second about local up, independent of frame rate.
		this.transform.Rotate (Vector3.up * Time.deltaTime * -10.0f);
		
	}
}
