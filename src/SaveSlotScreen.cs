/*
 * Shows the three save slots with their preview images and headers, and wires the three buttons
 * for either loading a slot or starting a new game in it. A slot counts as empty when its image
 * still shows a sprite named like the default one. OnEnable fills the slots and makes every button
 * interactable, so caterForLoad or caterForNew must run after it to disable the slots that don't
 * fit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveSlotScreen : MonoBehaviour {

	[SerializeField]
	private Image iSlot1;
	[SerializeField]
	private Image iSlot2;
	[SerializeField]
	private Image iSlot3;

	[SerializeField]
	private Text tSlot1;
	[SerializeField]
	private Text tSlot2;
	[SerializeField]
	private Text tSlot3;

	[SerializeField]
	private Button b1;
	[SerializeField]
	private Button b2;
	[SerializeField]
	private Button b3;
	[SerializeField]
	private Sprite defaulti;

	public void caterForLoad()
	{
		// Removing old listeners first keeps a button from both loading and starting a slot when
		// the screen switches mode.
		b1.onClick.RemoveAllListeners ();
		b1.onClick.AddListener (() => {loadSlot(1);});

		b2.onClick.RemoveAllListeners ();
		b2.onClick.AddListener (() => {loadSlot(2);});

		b3.onClick.RemoveAllListeners ();
		b3.onClick.AddListener (() => {loadSlot(3);});

		if (defaulti.name == iSlot1.sprite.name) 
		{
			b1.interactable = false;
		}
		if (defaulti.name == iSlot2.sprite.name) 
		{
			b2.interactable = false;
		}
		if (defaulti.name == iSlot3.sprite.name) 
		{
			b3.interactable = false;
		}
	}

	void interactAll()
	{
		b1.interactable = true;
		b2.interactable = true;
		b3.interactable = true;
	}

	public void caterForNew()
	{
		b1.onClick.RemoveAllListeners ();
		b1.onClick.AddListener (() => {newSlot(1);});

		b2.onClick.RemoveAllListeners ();
		b2.onClick.AddListener (() => {newSlot(2);});

		b3.onClick.RemoveAllListeners ();
		b3.onClick.AddListener (() => {newSlot(3);});

		if (defaulti.name != iSlot1.sprite.name) 
		{
			b1.interactable = false;
		}
		if (defaulti.name != iSlot2.sprite.name) 
		{
			b2.interactable = false;
		}
		if (defaulti.name != iSlot3.sprite.name) 
		{
			b3.interactable = false;
		}
	}

	public void loadSlot(int i)
	{
		SLControl._SL._SaveandLoad.setCurrentSlot(i);
		SLControl._SL._SaveandLoad.LoadSelectedSlot ();
	}

	public void newSlot(int i)
	{
		SLControl._SL._SaveandLoad.setCurrentSlot(i);
		// Records the slot for later saves, then loads scene index 1 instead of reading any file.
		PrefabController._pfc.InstantiateComponents ();
		Application.LoadLevel (1);
	}

	void OnEnable()
	{
		populatedImage ();
		saveText ();
		interactAll ();
	}

	void populatedImage()
	{
	
		Texture2D i1 = SLControl._SL._SaveandLoad.getImage (1);
		Texture2D i2 = SLControl._SL._SaveandLoad.getImage (2);
		Texture2D i3 = SLControl._SL._SaveandLoad.getImage (3);

		// A null preview leaves the default sprite, which is what marks the slot as empty; the
		// sprite uses the bottom-left 410 by 90 pixels of the screenshot.
		if (i1 != null) 
		{
			Sprite s1 = Sprite.Create(i1,new Rect(0,0,410,90),Vector2.zero);
			iSlot1.sprite = s1;
		}
		if (i2 != null) 
		{
			Sprite s2 = Sprite.Create(i2,new Rect(0,0,410,90),Vector2.zero);
			iSlot2.sprite = s2;
		}
		if (i3 != null) 
		{
			Sprite s3 = Sprite.Create(i3,new Rect(0,0,410,90),Vector2.zero);
			iSlot3.sprite = s3;
		}
	}

	void saveText()
	{
		string h1 = SLControl._SL._SaveandLoad.getHeader (1);
		string h2 = SLControl._SL._SaveandLoad.getHeader (2);
		string h3 = SLControl._SL._SaveandLoad.getHeader (3);
		if (h1 != string.Empty) 
		{
			tSlot1.text = h1;
		}
		if (h2 != string.Empty) 
		{
			tSlot2.text = h2;
		}
		if (h3 != string.Empty) 
		{
			tSlot3.text = h3;
		}
	}
}
