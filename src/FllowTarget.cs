/*
 * A camera follow for the object named Player. Every frame it picks a fixed height from the
 * player's unitHeight and smooth-damps toward the player's x. It keeps its current x while the
 * player is within half a view width of either ground edge. The ground width is GroundWidth times
 * 21.8, and the half width is orthographicSize times aspect.
 */
using UnityEngine;

public class FllowTarget : MonoBehaviour {

	private Transform character;

	public float smoothTime;
	public float CameraFix_Y;

	private Vector3 cameraVelocity = Vector3.zero;
	private Camera mainCamera;
	private Vector3 cameraPosition;

	private Animator anim;

	private float groundWidth;

	private float cameraWidth;
	private float cameraHeight;

	private UnitAction unitAction;


	// Use this for initialization
	void Awake () {
		mainCamera = Camera.main;
		character = GameObject.Find("Player").transform;
		anim = character.gameObject.GetComponent<Animator>();
		unitAction = character.gameObject.GetComponent<UnitAction>();
		groundWidth = GameObject.Find("MyGround").GetComponent<MyGround>().GroundWidth * 21.8f;

		cameraWidth = mainCamera.orthographicSize * mainCamera.aspect;
		if (mainCamera.aspect < 1.5f) {
		} else if (mainCamera.aspect > 1.5f) {
			

		}

	}

	void Start()
	{
	
		if (character.position.x < cameraWidth) {
			transform.position = new Vector3(cameraWidth,cameraHeight,-10);
		}
		else if(character.position.x > groundWidth- cameraWidth)
		{
			transform.position = new Vector3(groundWidth- cameraWidth,cameraHeight,-10);	
		}
		print (mainCamera.aspect);
		print (Screen.width);


	}

	// Update is called once per frame
	void Update () {

		// Levels 1 to 3 map to heights 35, 75 and 115; any other level keeps the previous height.
		switch(unitAction.unitHeight)
		{
		case 1:
			cameraHeight = 35;
			break;
		case 2:
			cameraHeight = 75;
			break;
		case 3:
			cameraHeight = 115;
			break;
		}

		if (character.position.x > cameraWidth && character.position.x < (groundWidth - cameraWidth)) {
			cameraPosition = new Vector3 (character.position.x, cameraHeight, -10);
			// cameraVelocity must keep its value between frames, because SmoothDamp updates it
			// through the ref parameter.
			transform.position = Vector3.SmoothDamp (transform.position, cameraPosition, ref cameraVelocity, 0.1f);		
	



		} else {
			cameraPosition = new Vector3 (transform.position.x, cameraHeight, -10);
			transform.position = Vector3.SmoothDamp (transform.position, cameraPosition, ref cameraVelocity, 0.1f);		
		}

	}






}
