/*
 * Runs an object's or NPC's dialog. An interact press inside its trigger builds an alternating
 * line-and-speaker table and sends each line to ActionDisplay. Update then uses Fire1 to turn
 * pages, move to the next speaker, or speed up typing. nextPage and nextSay are public hooks that
 * arm the next click, and TextAnimator receives this object. For an NPC's first talk the box opens
 * only when FadeCode calls callTextBox. Enabled and first-speech state persist in SaveAndLoad.
 */
using UnityEngine;

public class Interactable : MonoBehaviour {

    private const string codeDoorOpen = "DR";
    private const string codeStartEnabled = "SE";
    private const string codeFirstSpeech = "FS";

	public string saveCodeName;

	[Header("Config")]
	public string name;
	public bool isEnabled;
	public bool oneTimeUse;
	public bool isRepeatable;

	public bool isNPC;

	[Header("First Interaction - Is Repeatable Loops this")]
	public bool playerSpeaksFirst;
	[TextArea(2,4)]
	public string[] npcSpeech;
	[TextArea(2,4)]
	public string[] playerSpeech;

	[Header("After Interaction")]
	public bool playerSpeaksFirstEnd;
	[TextArea(2,4)]
	public string[] npcENDSpeech;
	[TextArea(2,4)]
	public string[] playerENDSpeech;

	[Header("Animation - Requires isNPC")]
	public Sprite[] talkingAnimation;
	public int FPS;


	[Header("RemoteTriggers")]
	public string remoteCodeName;
	public int exitRelocation;
	public int index;

	/// <summary>
	/// While true, Interact uses the first-interaction arrays; once false, it switches to the END
	/// arrays.
	/// </summary>
	private bool firstSpeak  = true;
	
	/// <summary>
	/// Each row holds the line text in column 0 and the speaker name in column 1, and dialog.Length
	/// counts both columns.
	/// </summary>
	private string[,] dialog;
	private int dialogPos;

	private bool nextpageRead;
	private bool nextTalker;

	private bool speed;

	private float timer;
	private float timerSnap;
	private bool waiter;
	/// <summary>
	/// Seconds after Wait during which clicks are ignored, because GetAxisRaw stays at 1 while
	/// Fire1 is held and one press would otherwise advance several times.
	/// </summary>
	private float waitPeriod = 0.7f;

	private bool statusChange;
	/// <summary>
	/// Holds -1 until Load runs, and stored values other than 1 or 0 leave the inspector settings
	/// unchanged.
	/// </summary>
	private int intStartEnabled = -1;
	private int intFirstSpeech = -1;
	private int textPos; 

	/// <summary>
	/// Integer division drops the remainder: 7 / 2 * 2 = 6, which is not 7, so 7 is odd, while 6 /
	/// 2 * 2 = 6, so 6 is even.
	/// </summary>
	private bool isOdd(int n)
	{
		bool a = true;
		int command = n / 2; 
		command = command * 2; //calculate whole number division
		if (command == n) {
			a = false;
		}
		return a;
	}

	/// <summary>
	/// Writes another object's saved state. Index 1 sets remoteCodeName plus the start-enabled
	/// suffix to 1. Index 2 sets that name's door key to 1, which DoorControl.Load reads as open.
	/// Index 3 stores exitRelocation, which a ChangeMap with that saveCodeName loads as its
	/// sceneNumber. The target only sees the change when its own Load runs.
	/// </summary>
	void sendRemoteOrder()
	{
		string key = remoteCodeName;

		switch (index) {
		case 1:
			key = remoteCodeName + codeStartEnabled;
			SaveAndLoad.saveKey(key, 1);
			break;
		case 2:
			key = remoteCodeName + codeDoorOpen;
			SaveAndLoad.saveKey(key, 1);
			break;
		case 3:
			key = remoteCodeName;
			SaveAndLoad.saveKey(key, exitRelocation);
			break;
		}
	}

	// Use this for initialization
	void Start () {
		if( SaveAndLoad.isDictionaryNull() != true ) //if its not null
		{
			Load ();//if loading, then do not check for supplied values
		}
	}

	private void Load()
	{
		intStartEnabled = SaveAndLoad.fetchKey (saveCodeName + codeStartEnabled);
		intFirstSpeech = SaveAndLoad.fetchKey (saveCodeName + codeFirstSpeech);

		if (intStartEnabled == 1) {
			isEnabled = true;
		} else if (intStartEnabled == 0) {
			isEnabled = false;
		}
		
		if (intFirstSpeech == 1) {
			firstSpeak = true;
		} else if (intFirstSpeech == 0) {
			firstSpeak = false;
		}
	}

	public void Save()
	{
		// Keys are written only after Interact or closeTextBox has set statusChange.
		if (statusChange == true && SaveAndLoad.isDictionaryNull() != true) {
			intStartEnabled = !isEnabled ? 0 : 1; 
			intFirstSpeech = !firstSpeak ? 0 : 1;
			SaveAndLoad.saveKey (saveCodeName + codeStartEnabled, intStartEnabled);
			SaveAndLoad.saveKey (saveCodeName + codeFirstSpeech, intFirstSpeech);
		}
	}
	
	void Wait()
	{
		timer = Time.time;
		timerSnap = Time.time;
		waiter = true;
	}

	void Update() 
	{
		if (PlayerMovement._pm.checkInteracting () == true)
		{ 
			if (waiter == true){
				// timer becomes the seconds elapsed since Wait: with a snap at 10.0 and a time of
				// 10.8, it gives 0.8, which is at least 0.7 and ends the wait.
				timer = Time.time - timerSnap;

				if(timer >= waitPeriod){ 
					waiter = false;
				}
			}

			float mouse;

			mouse = Input.GetAxisRaw("Fire1");
			
			if (mouse == 1 && (nextpageRead == true || nextTalker == true) ) //nextPageRead functions as a commandBool that continues to read text. cba to rename it.
			{
				if(waiter == false)
				{
					// If both flags are set, the page turn wins over moving to the next speaker.
					if(nextpageRead == true)
					{
						turnNextPage();
					}
					else if(nextTalker == true)
					{
						turnNextTalker();
					}
				}
			}
			
			// A click with nothing pending sets typing to 36 characters per second, and speed
			// stays true until writeText starts the next line.
			if( mouse == 1 && speed == false && waiter == false)
			{
				speed = true;
				ActionDisplay._AD.speedCPS();
			}
		}
	}

	/// <summary>
	/// Interleaves the two arrays turn by turn, with even rows going to the first speaker. For
	/// example, playerfirst with 2 player and 2 npc lines gives P0, N0, P1, N1. The first speaker's
	/// array must hold as many lines as the other or one more, or the indexing runs past an array's
	/// end.
	/// </summary>
	private string[,] assembleDialog(string[] player, string[] npc, bool playerfirst)
	{
		string[,] dialog;

		int playerLength = player.Length;
		int npcLength = npc.Length;
		int total = playerLength + npcLength;

		int playerCon = 0;
		int npcCon = 0;

		dialog = new string[total,2];
	
		if(playerfirst == true)
		{
		for (int i = 0; i < total; i++) {
				if(isOdd(i) == true)
				{
					dialog[i,0] = npc[npcCon];
					dialog[i,1] = name;
					npcCon ++;
				}else if(isOdd(i) == false){
					dialog[i,0] = player[playerCon];
					dialog[i,1] = ActionDisplay._AD.getPlayerName();
					playerCon ++;
				}
			}
		}else if(playerfirst == false)
		{
			for (int i = 0; i < total; i++) {
				if(isOdd(i) == true)
				{
					dialog[i,0] = player[playerCon];
					dialog[i,1] = ActionDisplay._AD.getPlayerName();
					playerCon ++;
				}else if(isOdd(i) == false){
					dialog[i,0] = npc[npcCon];
					dialog[i,1] = name;
					npcCon ++;
				}
			}

		}

		return dialog;
	}

	void turnNextPage()
	{
		Wait ();
		ActionDisplay._AD.defaultCPS ();
		nextpageRead = false;
		ActionDisplay._AD.nextPage ();
		TextBoxSwitch._TBS.hideArrow ();
	}

	/// <summary>
	/// Moves to the next row and closes the box once dialogPos reaches the row count; for example,
	/// 8 cells make 4 rows.
	/// </summary>
	void turnNextTalker()
	{
		nextTalker = false;
		Wait();
		TextBoxSwitch._TBS.hideArrow ();
		dialogPos ++;

		if (dialogPos < dialog.Length / 2) {
			writeText (dialog [dialogPos,0], dialog [dialogPos, 1]);
		} else {
			closeTextBox();
		}
	}

	public void stateTracker()
	{

	}

	/// <summary>
	/// Branches on isNPC and firstSpeak. An NPC's first talk starts the cutscene fade and waits for
	/// FadeCode to call callTextBox, while every other branch opens the box at once. Controls are
	/// disabled in each enabled path and come back only in closeTextBox.
	/// </summary>
	public void Interact()
    {
        textPos = 0;

        if (isEnabled)
        {
            if (isNPC == true)
            {
				dialogPos = 0;
                if (firstSpeak == true)
                {
					if(index > 0)
					{
						sendRemoteOrder();
					}

					ActionDisplay._AD.runAnimation(talkingAnimation, FPS, this.gameObject);

                    if (oneTimeUse == true)
                    {
                        isEnabled = false;
                        statusChange = true;
                    }

                    // The table is built before the fade finishes, so it is ready when FadeCode
                    // calls callTextBox.
                    dialog = assembleDialog (playerSpeech, npcSpeech, playerSpeaksFirst);
                }
                else if (firstSpeak == false)
                {
                    dialog = assembleDialog (playerENDSpeech, npcENDSpeech, playerSpeaksFirstEnd);
					callTextBox();
                }
            }
            else if (isNPC == false)
            {
                dialogPos = 0;
                if (firstSpeak == true)
                {
					if(index > 0)
					{
						sendRemoteOrder();
					}

                    // A repeatable non-NPC keeps firstSpeak true and replays its first lines on
                    // each use.
                    if (isRepeatable == false)
                    {
                        firstSpeak = false;
                        statusChange = true;
                    }

                    if (oneTimeUse == true)
                    {
                        isEnabled = false;
                        statusChange = true;
                    }

                    dialog = assembleDialog (playerSpeech, npcSpeech, playerSpeaksFirst);
                    callTextBox();
                }
                else if (firstSpeak == false)
                {
                    dialog = assembleDialog (playerENDSpeech, npcENDSpeech, playerSpeaksFirstEnd);
                    callTextBox();
                }
            }
            PlayerMovement._pm.disableControls();
        } 
    }

    /// <summary>
    /// Starts from the current dialogPos, which Interact resets to 0 before this call.
    /// </summary>
    public void callTextBox()
    {
        TextBoxSwitch._TBS.EnableBox();
        writeText(dialog[dialogPos, 0], dialog[dialogPos, 1]);
    }

    private void closeTextBox()
    {
        // For an NPC, firstSpeak is cleared only here, whatever isRepeatable holds, and the
        // cutscene fade-out starts.
        if (firstSpeak == true && isNPC == true)
        {
            firstSpeak = false;
            statusChange = true;
            ActionDisplay._AD.StopAnimation();
        }

		PlayerMovement._pm.enableControls();
		TextBoxSwitch._TBS.DisableBox();
	}

	void writeText(string say, string theName)
	{
		// Resetting speed lets each new line start at the default rate, and Wait keeps the click
		// that ended the last line from also skipping this one.
		speed = false;
		ActionDisplay._AD.defaultCPS ();

		
		Wait();
		ActionDisplay._AD.TextAnimation (say, this, theName);
	}

	public void nextSay()
	{
		// Arms turnNextTalker for the next click once the wait has passed.
		nextTalker = true;
		TextBoxSwitch._TBS.showArrow ();
	}

	public void nextPage()
	{
		nextpageRead = true;
		TextBoxSwitch._TBS.showArrow ();
	}

	void OnTriggerStay2D(Collider2D c)
	{
		if(c.gameObject.GetComponent<Collider2D>().tag == "PlayerInteract")
		{
			if(PlayerMovement._pm.interactButtonPressed() == true)
			{
				// Wait starts before Interact, so clicks in the first 0.7 s do not advance the new
				// dialog.
				Wait ();
				Interact();
			}
		}
	}
}
