using UnityEngine;

/// <summary>
/// Used to override User Authentication presets
/// </summary>
internal class UserAuthenticationDebugManager : MonoBehaviour
{
	/// <summary>
	/// Gets or sets overridden user login
	/// only in dev mode
	/// </summary>
	/// <value>
	/// The user login.
	/// </value>
	public string UserName = "testuser";

	/// <summary>
	/// Gets or sets overridden password
	/// only in dev mode
	/// </summary>
	public string UserPassword = "<password>";
    
	/// <summary>
	/// Determine whether Web Authentication is in use
	/// only in dev mode
	/// </summary>
	public bool DoNotUseWebAuthentication = true;

    /// <summary>
    /// Singleton instance of this class
    /// </summary>
    public static UserAuthenticationDebugManager Instance;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake ()
	{
        // Several copies are allowed but logged, because each Awake replaces the shared instance.
        if ( Instance != null )
        {
            Debug.LogWarning("More than one UserAuthenticationDebugManager in the scene");
        }

        // The last copy to wake wins, so its field values are the ones read through Instance.
        Instance = this;
	}
}
