using UnityEngine;

public class MainUnity_RootScript : MonoBehaviour
{
	private static MainUnity_RootScript _instance = null;
	public static MainUnity_RootScript instance { get{ return _instance; } }
	
	public GameObject LoginScreen;
	public GameObject MainUI;
	
	private void Awake()
	{
		// Set in Awake so other scripts can read instance from their Start.
		_instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
	}
}
