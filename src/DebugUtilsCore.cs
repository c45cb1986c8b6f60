using UnityEngine;

public class DebugUtilsCore : MonoBehaviour
{   
	/// <summary>
	/// The first instance that wakes is kept for the whole session.
	/// </summary>
	private static DebugUtilsCore instance;
  
	// Initialization
    void Awake () 
	{
		// If instance is not initialized, we initialize
		// with self
      	if (instance == null)
		{
          	// Kept alive across scene loads so that it outlives the scene it was placed in.
          	DontDestroyOnLoad (gameObject);
          	instance = this;
      	}
		// If instance already exists, we destroy the duplicate
		else
		{
        	// A copy that arrives with a reloaded scene is removed so that only one survives.
        	Destroy (gameObject);
      	}            
    }
		
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
