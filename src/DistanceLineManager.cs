using UnityEngine;

public class DistanceLineManager : MonoBehaviour 
{
	public GameObject arrow;
	public GameObject square;
	public GameObject lookAtTarget;

	private GameObject arrow2;

	private GameObject lastAttachee;
	private Vector3 lastAttacheeOffset;
	
	private float lineWidth = 0.8f;
	private float segmentDepth = 1.00f;

	private float tractorOffset_MPS = 0.45f;
	private float tractorMarching;

	private Material squareMaterial;

	void Start () 
	{
	}

	void FixedUpdate()
	{
		float tractorMarchDelta = -tractorOffset_MPS * Time.deltaTime;
		tractorMarching += tractorMarchDelta;

		square.renderer.material.SetTextureOffset("_MainTex", new Vector2(1f, tractorMarching));
	}

	/// <summary>
	/// Present depends on arrow2 and squareMaterial, so SetUp must run first. Each call clones
	/// another arrow.
	/// </summary>
	public void SetUp()
	{
		// make a second arrow
		arrow2 = InstantiateToParent(arrow, arrow.transform.parent.gameObject);
		// Turning 180 degrees about y makes the copy point back toward the first arrow.
		arrow2.transform.localEulerAngles =  new Vector3(arrow.transform.eulerAngles.x, 180, arrow.transform.eulerAngles.z);
		
		// get reference to our square's material
		squareMaterial = square.renderer.material;

		// hide our components
		arrow.SetActive(false);
		arrow2.SetActive(false);
		square.SetActive(false);
	}

	GameObject InstantiateToParent(GameObject prefab, GameObject parent)
	{
		GameObject newGameObject = Instantiate(prefab) as GameObject;
		
		newGameObject.transform.parent = parent.transform;
		newGameObject.transform.localPosition = Vector3.zero;
		
		return newGameObject;
	}

	public void Present()
	{
		// After LookAt, local z points at the target, so every z offset below runs along the line.
		gameObject.transform.LookAt(lookAtTarget.transform);

		// Resetting first keeps a placement left by an earlier call out of the distance.
		arrow2.transform.localPosition = Vector3.zero;

		// determine the distance between us and the target
		float distance = Mathf.Abs((lookAtTarget.transform.position - arrow2.transform.position).magnitude);

		// scale both arrows
		arrow.transform.localScale = new Vector3(lineWidth, 1, 1);
		arrow2.transform.localScale = new Vector3(lineWidth, 1, 1);

		// set the local position of as far away as possible
		arrow2.transform.localPosition = new Vector3(0, 0.01f, distance - segmentDepth / 2 );

		// set the square's position to halfway between the two
		square.transform.localPosition = new Vector3(0, 0.01f, distance / 2 );

		// set the square's scale to be the distance between the two
		float scale = distance - (arrow.transform.localScale.y + arrow2.transform.localScale.y);

		square.transform.localScale = new Vector3(lineWidth, scale, 1);

		// set the texture scale based on the square dimensions
		squareMaterial.SetTextureScale("_MainTex", new Vector2(1f, scale));

		gameObject.SetActive(true);
		arrow.SetActive(true);
		arrow2.SetActive(true);
		square.SetActive(true);
	}

	public void SoftAttach(GameObject attachee, Vector3 offset)
	{
		// save the attachment offset and attachee
		lastAttachee = attachee;
		lastAttacheeOffset = offset;

		// attach
		ReAttach();
	}

	/// <summary>
	/// SoftAttach must have run first, or lastAttachee is null.
	/// </summary>
	public void ReAttach()
	{
		// attach to the characters initial root
		transform.parent = lastAttachee.transform;
		transform.localPosition = Vector3.zero + lastAttacheeOffset;
		
		// detach again, keeping the position we were placed at
		transform.parent = transform.root.parent;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		arrow.SetActive(false);

		// if we have two arrows, hide the second
		if (arrow2 != null)
			arrow2.SetActive(false);

		square.SetActive(false);
	}
}
