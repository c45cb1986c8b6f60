using UnityEngine;
using System.Collections.Generic;

public class RangeTags : MonoBehaviour {
	
	//allows for a user to set the camera in unity
	public Camera GUICamera;
	public Camera OtherCam;
	
	//ref for prefab
	public GameObject rangeTag;
	
	//ref for parent object of flag nums: contains all instanciated flags
	public Transform parentObj;
	
	private static RangeTags instance;
	
	//list of ball and flag obj
	private List<RT> flags = new List<RT>();

	public struct RT {
		public GameObject ball;
		public GameObject tagGo;
		/// <summary>
		/// Captured once at creation, so the tag tracks this point rather than the ball's later
		/// movement.
		/// </summary>
		public Vector3 worldPos;
		public bool enabled;
	}
	
	public static RangeTags Instance { get { return instance; } }
	
	void Start () {
		// The first instance to start wins; Instance stays null until then.
		if (instance == null) { 
			instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		//if the camera is set... make sure all flags are at proper location
		if (GUICamera != null && flags != null) {
			// Entries are never removed; tags of destroyed balls stay in the list, hidden.
			foreach (RT rt in flags) {
				
				//if the ball is deleted .. hide its flag
				if (rt.ball != null) {
					
					//show the ball flag if the ball is visible
					if (rt.ball.renderer.isVisible) {
						
						//turn on flag... if gets out of range, turn it off
						rt.tagGo.SetActive(true);
						
						//convert the world position into something we can control
						Vector3 temp = GUICamera.WorldToViewportPoint(rt.worldPos);
						// Viewport 0-1 is scaled to a 2048x1536 HUD space, then raised 156.5;
						// viewport (0.5, 0.25) gives (1024, 540.5).
						Vector3 vLoc = new Vector3(temp.x*2048.0f, temp.y*1536.0f , 0.0f);
						vLoc += new Vector3(0.0f, 156.5f , 0.0f);
						
						//posiion for gui button
						rt.tagGo.transform.localPosition = vLoc;
					}
					else {
						rt.tagGo.SetActive(false);
					}
				}
				else {
					rt.tagGo.SetActive(false);	
				}
			}
		}
	}
	
	//used to make a new tag on the flash
	//needs reference btwn the world object ball and the flag
	//makes a reference object of both objects .. to remain in a private list
	public void MakeNewTag(Transform ballPosition, GameObject ball) {
		
		//if camera is set
		if (GUICamera != null) {
			
			//instanitate, position, and set parent of new flag
			GameObject flag = Instantiate(rangeTag) as GameObject;
			flag.transform.parent = parentObj;
			// Reset after parenting so the parent's scale doesn't change the tag's size.
			flag.transform.localScale = Vector3.one;
			
			//set position of flag on HUD by passing a value between 0-1
			Vector3 temp = GUICamera.WorldToViewportPoint(ballPosition.position);
			Vector3 vLoc = new Vector3(temp.x*2048.0f, temp.y*1536.0f , 0.0f);
			vLoc += new Vector3(0.0f, 156.5f , 0.0f);
			flag.transform.localPosition = vLoc;
			
			
			//make a reference object flag to ball
			//store in list for future reference
			RT tagRef = new RT();
			tagRef.ball = ball;
			tagRef.tagGo = flag;
			tagRef.worldPos = ballPosition.position;
			flags.Add(tagRef);
		}
		else {
			Debug.Log("UI camera is null");	
		}
	}
	
	//utiliy funcs
	public void EnableMarkers(bool value) {
		parentObj.gameObject.SetActive(value);
	}
	
	public void SetTag(bool enabled, int shotNum) {
	}
}
