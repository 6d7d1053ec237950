/*
 * Sets the player Animator's flags from raw axis input each physics step: four idle flags hold the
 * facing, one at a time, and go flags mark movement per direction. Nothing changes while
 * PlayerMovement's control lock is on, and the static instance lets other code read or force the
 * facing.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {

	public Animator anim;
	public static PlayerAnimation _animator;
	private bool interacting = false;

	// Use this for initialization
	void Start () {
		
		anim = GetComponent<Animator> ();
		// Only the first instance to start is registered; later ones are not.
		if (_animator == null) 
		{
			_animator = this;
		}
	}
	
	/// <summary>
	/// Checks the idle flags in north, east, south, west order and returns the first one set, or an
	/// empty string if none is.
	/// </summary>
	public string getDirectionBool()
	{
		string output = string.Empty;
		string bNorth = "Nidle";
		string bEast = "Eidle";
		string bSouth = "Sidle";
		string bWest = "Widle";

		if (anim.GetBool (bNorth)) 
		{
			output = bNorth;
		} 
		else if (anim.GetBool (bEast)) 
		{
			output = bEast;
		}
		else if (anim.GetBool (bSouth)) 
		{
			output = bSouth;
		}
		else if (anim.GetBool (bWest)) 
		{
			output = bWest;
		}

		return output;
	}

	public void setDirectionBool(string d)
	{
		anim.SetBool ("Nidle", false);
		anim.SetBool ("Eidle", false);
		anim.SetBool ("Sidle", false);
		anim.SetBool ("Widle", false);
		// Clearing all four first leaves d as the only facing flag when it names one of them.
		anim.SetBool (d, true);

	}

	void FixedUpdate ()
	{
		float h = Input.GetAxisRaw("Horizontal");//will get 1 or -1 if doing that action right now (0 if not)
		float v = Input.GetAxisRaw("Vertical");
		
		if (!PlayerMovement._pm.checkInteracting ())
		{
			//horizontal movement
			if (h == 1) {//right
				anim.SetBool ("Nidle", false);
				anim.SetBool ("Eidle", true);
				anim.SetBool ("Sidle", false);
				anim.SetBool ("Widle", false);
				anim.SetBool ("Ego", true);
				anim.SetBool ("Wgo", false);
			} 
			else if (h == -1)//left
			{
				anim.SetBool ("Nidle", false);
				anim.SetBool ("Eidle", false);
				anim.SetBool ("Sidle", false);
				anim.SetBool ("Widle", true);
				anim.SetBool ("Wgo", true);
				anim.SetBool ("Ego", false);
			} else {
			
				anim.SetBool ("Ego", false);
				anim.SetBool ("Wgo", false);
			}

			//vertical Movement
			if (v == 1) {//up
				anim.SetBool ("Nidle", true);
				anim.SetBool ("Eidle", false);
				anim.SetBool ("Sidle", false);
				anim.SetBool ("Widle", false);
				anim.SetBool ("Ngo", true);
				anim.SetBool ("Sgo", false);
			} else if (v == -1) {//down
				anim.SetBool ("Nidle", false);
				anim.SetBool ("Eidle", false);
				anim.SetBool ("Sidle", true);
				anim.SetBool ("Widle", false);
				anim.SetBool ("Sgo", true);
				anim.SetBool ("Ngo", false);
			} else {
				anim.SetBool ("Ngo", false);
				anim.SetBool ("Sgo", false);
			}//end else
		
		}
	}//end fixedupdate
}//end class
