/*
 * Moves the player with physics forces from raw axis input and places an interaction detector on
 * the side last pushed toward. A control lock, set and cleared by other code, stops movement and
 * interaction; clearing it starts a short grace period in which Fire1 and Cancel are ignored.
 * Cancel opens the options menu after taking a screenshot.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float speed;
	private bool interacting;
	private bool lockControls;
	private float timer;
	private float timerSnap;
	private bool waiter;

	public GameObject interactorDetection;
	public GameObject optionsMenu;

	private Vector3 left = new Vector3(-1.11f,0.63f,0);
	private Vector3 right = new Vector3(1.11f,0.63f,0);
	private Vector3 up = new Vector3(0,2.29f,0);
	private Vector3 down = new Vector3(0,-2.21f,0);

	public static PlayerMovement _pm;

	private float waitPeriod = 0.7f;//seconds to wait before using controls
	// Use this for initialization
	void Start () {
	
	}

	void Awake()
	{
		// The first instance becomes the static one and looks up the options menu by tag; any
		// later player object is destroyed whole.
		if(_pm == null)
		{
			_pm = this;
			optionsMenu = GameObject.FindGameObjectWithTag("OptionsMenu");
		}
		else if(_pm!=null)
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Returns the control lock, not the interaction flag.
	/// </summary>
	public bool checkInteracting()
	{
		return lockControls;
	}

	public bool interactButtonPressed()
	{
		return interacting;
	}

	public void disableControls()
	{
		lockControls = true;
	}

	public void enableControls()
	{
		// Starts the waitPeriod timer, so for 0.7 seconds after unlocking, Fire1 and Cancel have
		// no effect.
		timer = Time.time;
		timerSnap = Time.time;
		waiter = true;
		lockControls = false;
	}

	// Update is called once per frame
	void Update () {
		float h = Input.GetAxisRaw("Horizontal");//will get 1 or -1 if doing that action right now (0 if not)
		float v = Input.GetAxisRaw ("Vertical");
		float fire1 = Input.GetAxisRaw ("Fire1");
		float cancel = Input.GetAxisRaw ("Cancel");

		if(waiter)
		{
			timer = Time.time - timerSnap;
			if(timer >= waitPeriod)
			{
				waiter = false;
			}
		}

		if (cancel == 1 && lockControls == false && waiter == false && optionsMenu.activeSelf == false) 
		{
			PlayerTracker._pt.snapScreen ();//take screenshot
			optionsMenu.SetActive (true);
		}


		// During the grace period with the lock off, none of these branches match and interacting
		// keeps its previous value.
		if (fire1 == 1 && lockControls == false && waiter == false) {
			interacting = true;
		} else if (fire1 == 1 && lockControls == true) {
			interacting = false;
		} else if(fire1 == 0)
		{
			interacting = false;
		}
		
		// Holding Fire1 stops movement for as long as it is held.
		if (lockControls == false && interacting == false) 
		{
						
			if (h == 1)//right
			{
					
				GetComponent<Rigidbody2D>().AddForce((Vector2.right)*speed);
				interactorDetection.transform.localPosition = right;
			}
			else if (h == -1)//left
			{
					
					GetComponent<Rigidbody2D>().AddForce ((-Vector2.right)*speed);
					interactorDetection.transform.localPosition = left;
			}//end else
			
			if (v == 1)//up
			{
				
					GetComponent<Rigidbody2D>().AddForce((Vector2.up)*speed);
					interactorDetection.transform.localPosition = up;
			}
			else if (v == -1)//down
			{
			
					GetComponent<Rigidbody2D>().AddForce ((-Vector2.up)*speed);
					interactorDetection.transform.localPosition = down;
			}
		}//end if interacting false

	}//end update
}//end class
