using UnityEngine;

/// <summary>
/// Keeps this GameObject alive across scene loads, starting from its first frame.
/// </summary>
public class DontDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
