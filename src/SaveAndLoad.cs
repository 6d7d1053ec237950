/*
 * Saves and loads game progress in three binary slot files under Application.persistentDataPath.
 * Progress lives in static state shared across the game: an int dictionary of keyed values, the
 * player's position, facing and scene index. LoadGameData reads every existing slot only for its
 * header and preview image; LoadSelectedSlot then restores the full state of the chosen slot and
 * changes scene, while SaveGame writes the current state with a screenshot into the chosen slot.
 * Reading goes through a binder that accepts only the save type and a few system types.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveAndLoad
{
	private static string saveFileSlot1 = "/SaveSlot1.dat";
	private static string saveFileSlot2 = "/SaveSlot2.dat";
	private static string saveFileSlot3 = "/SaveSlot3.dat";
	/// <summary>
	/// Paths are fragments appended to Application.persistentDataPath, so they start with a slash;
	/// the chosen slot is static and starts as slot 1.
	/// </summary>
	private static string currentSlot = saveFileSlot1;
	private Texture2D saveImg1;
	private Texture2D saveImg2;
	private Texture2D saveImg3;
	private string headerSlot1;
	private string headerSlot2;
	private string headerSlot3;
	private static List<GameObject> destroyThem;
	static private Dictionary<string, int> gameData;
	public static Vector3 coords;
	static private int sceneN;
	public static string direction;
	private static Texture2D currentshot;
	private bool loading=false;

	public static void destroyAdd(GameObject g)
	{
		if (destroyThem == null)
		{
			destroyThem = new List<GameObject>();
		}
		destroyThem.Add (g);
	}

	public static void nukeDND()
	{
		// Objects already destroyed compare equal to null in Unity and are skipped.
		foreach (GameObject g in destroyThem)
		{
			if (g != null)
			{
				GameObject.Destroy(g);
			}
		}
	}

	public static bool isDictionaryNull()
	{
		bool output = false;
		if (gameData == null)
		{
			output = true;
		}

		return output;
	}

	/// <summary>
	/// Returns true once after a slot has been loaded, then clears the flag, so a second call
	/// returns false.
	/// </summary>
	public bool getLoading()
	{
		bool output = false;
		if (loading)
		{
			loading = false;
			output = true;
		}
		return output;
	}

	public Texture2D getImage(int slotnumber)
	{
		Texture2D tex = null;
		switch (slotnumber)
		{
		case 1:
			tex = saveImg1;
			break;
		case 2:
			tex = saveImg2;
			break;
		case 3:
			tex = saveImg3;
			break;
		}

		return tex;
	}

	/// <summary>
	/// Unknown slot numbers and slots with no file read return an empty string rather than null.
	/// </summary>
	public string getHeader(int slotnumber)
	{
		string header = string.Empty;

		switch (slotnumber)
		{
		case 1:
			header = headerSlot1;
			break;
		case 2:
			header = headerSlot2;
			break;
		case 3:
			header = headerSlot3;
			break;
		}

		if (header == null)
		{
			header = string.Empty;
		}

		return header;
	}

	public void SaveGame(Vector3 xyz, int sn, Texture2D shot,string ndirection)
	{
		sceneN = sn;
		coords = xyz;
		direction = ndirection;
		currentshot = shot;
		SaveGameData();
	}

	public void setCurrentSlot(string slot)
	{
		currentSlot = slot;
	}

	/// <summary>
	/// Numbers other than 1 to 3 leave the current slot unchanged.
	/// </summary>
	public void setCurrentSlot(int slot)
	{
		switch (slot)
		{
		case 1:
			currentSlot = saveFileSlot1;
			break;
		case 2:
			currentSlot = saveFileSlot2;
			break;
		case 3:
			currentSlot = saveFileSlot3;
			break;
		}
	}

	public void LoadSelectedSlot()
	{
		if (File.Exists (Application.persistentDataPath + currentSlot)) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveFileBinder ();
			SaveFile save;
			using (FileStream file = File.Open (Application.persistentDataPath + currentSlot, FileMode.Open))
			{
				save = (SaveFile)bf.Deserialize (file);
			}

			gameData = save.savedGameData;
			coords = new Vector3 (save.x, save.y, save.z);
			direction = save.direction;
			sceneN = save.sceneNo;
			// Set before the scene change; getLoading reports it once afterwards.
			loading = true;
			PrefabController._pfc.InstantiateComponents ();
			Application.LoadLevel (sceneN);
		}
	}

	public void LoadGameData()
	{
		// Resets the keyed values to an empty dictionary, then reads each slot file that exists.
		gameData = new Dictionary<string, int>();
		LoadGameSlot(Application.persistentDataPath + saveFileSlot1,1);
		LoadGameSlot(Application.persistentDataPath + saveFileSlot2,2);
		LoadGameSlot(Application.persistentDataPath + saveFileSlot3,3);
	}

	private void LoadGameSlot(string slot,int slotno)
	{
		if (File.Exists (slot)) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveFileBinder ();
			SaveFile save;
			using (FileStream file = File.Open (slot, FileMode.Open))
			{
				save = (SaveFile)bf.Deserialize (file);
			}

			// LoadImage replaces the 2 by 2 placeholder size with the PNG's own dimensions.
			Texture2D preview = new Texture2D(2,2);
			preview.LoadImage(save.img);

			switch(slotno)
			{
			case 1:
				headerSlot1 = save.header;
				saveImg1 = preview;
				break;
			case 2:
				headerSlot2 = save.header;
				saveImg2 = preview;
				break;
			case 3:
				headerSlot3 = save.header;
				saveImg3 = preview;
				break;
			}
		}
	}

	private void SaveGameData()
	{
		 BinaryFormatter bf = new BinaryFormatter ();
		 SaveFile save = new SaveFile ();

		 // The screenshot must already be set, because EncodeToPNG is called on it. A null shot
		 // fails before the slot file is opened, so the slot keeps its last save.
		 byte[] _bytes = currentshot.EncodeToPNG();

		string date;
		string time;
		string text;
		date = System.DateTime.Now.Date.ToString ("dd/MM/yyyy");
		time=System.DateTime.Now.ToString("HH:mm:ss");
		text = Application.loadedLevelName+": "+date+" "+time;

		save.savedGameData = gameData;
		save.x = coords.x;
		save.y = coords.y;
		save.z = coords.z;
		save.sceneNo = sceneN;
		save.direction = direction;
		save.img = _bytes;
		save.header = text;

		// File.Create replaces any earlier save in the slot.
		using (FileStream file = File.Create (Application.persistentDataPath + currentSlot))
		{
			bf.Serialize (file, save);
		}
	}

	public static void saveKey(string key,int value)
	{
		// Adds the key if missing, otherwise overwrites its value.
		if (gameData.ContainsKey (key)) 
		{
			gameData [key] = value;
		}
		else 
		{
			add (key, value);
		}
	}

	static private void add(string key,int value)
	{
		gameData.Add (key, value);
	}

	public static int fetchKey(string key)
	{
		// Returns -1 for a missing key, so a stored -1 looks the same as an absent one.
		int value = -1;
		if (gameData.ContainsKey (key)) 
		{
			value = gameData [key];
		}
		return value;
	}

	private sealed class SaveFileBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// Accepts only SaveFile and, from mscorlib, generic collection types, String and
			// Int32; any other type named in the stream throws a SerializationException before it
			// is resolved.
			bool allowed = typeName == typeof(SaveFile).FullName
				|| (assemblyName.StartsWith ("mscorlib")
					&& (typeName.StartsWith ("System.Collections.Generic.")
						|| typeName == "System.String"
						|| typeName == "System.Int32"));
			if (!allowed)
			{
				throw new SerializationException ("Unexpected type in save file: " + typeName);
			}
			return System.Type.GetType (typeName + ", " + assemblyName);
		}
	}
}

[System.Serializable]
public class SaveFile
{
	public string header;
	public string direction;
	public Dictionary<string, int> savedGameData;
	public int sceneNo;
	public float x;
	public float y;
	public float z;
	public byte[] img;
}
