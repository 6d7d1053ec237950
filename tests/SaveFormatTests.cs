/*
 * Tests SaveAndLoad on disk without the game host. FreshSlots resets Engine, points it at a new
 * temporary directory and loads scene 1, "Town", so that saves record that name. Tests run one at
 * a time because they share Engine's static state.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFormatTests
{
	static SaveAndLoad FreshSlots()
	{
		Engine.Reset();
		Engine.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Engine.AddScene(1, "Town", () => { });
		Application.LoadLevel(1);
		SaveAndLoad slots = new SaveAndLoad();
		slots.LoadGameData();
		return slots;
	}

	[Fact]
	public void SavedSlotIsReadBackWithHeaderAndPreview()
	{
		SaveAndLoad slots = FreshSlots();
		slots.setCurrentSlot(2);
		// The Texture2D becomes the slot's preview image.
		slots.SaveGame(new Vector3(1, 2, 0), 1, new Texture2D(410, 90), "Sidle");
		Assert.Throws<NullReferenceException>(() => slots.SaveGame(Vector3.zero, 1, null, "Sidle"));

		// A second instance reads the file back, so the header and image come from disk rather
		// than memory.
		SaveAndLoad reader = new SaveAndLoad();
		reader.LoadGameData();
		Assert.Matches(new Regex(@"^Town: \d\d/\d\d/\d{4} \d\d:\d\d:\d\d$"), reader.getHeader(2));
		Assert.Equal((410, 90), (reader.getImage(2).width, reader.getImage(2).height));
		// Slot 1 was never saved, so it has no image.
		Assert.Null(reader.getImage(1));
	}

	[Fact]
	public void SlotRulesForUnknownSlotsMissingKeysAndEmptyHeaders()
	{
		SaveAndLoad slots = FreshSlots();
		slots.setCurrentSlot(3);
		// Slot 7 is ignored and slot 3 stays current, as the file check below shows.
		slots.setCurrentSlot(7);
		slots.SaveGame(Vector3.zero, 1, new Texture2D(410, 90), "");
		Assert.True(File.Exists(Application.persistentDataPath + "/SaveSlot3.dat"));
		Assert.Equal(-1, SaveAndLoad.fetchKey("missing"));
		Assert.Equal("", slots.getHeader(1));
	}

	[Serializable]
	public class Foreign : ISerializable
	{
		public static bool created;
		public Foreign() { }
		/// <summary>
		/// Only this deserialization constructor sets the flag.
		/// </summary>
		protected Foreign(SerializationInfo info, StreamingContext context) { created = true; }
		public void GetObjectData(SerializationInfo info, StreamingContext context) { }
	}

	[Fact]
	public void ForeignTypeInASlotIsRefusedBeforeItIsCreated()
	{
		FreshSlots();
		using (FileStream file = File.Create(Application.persistentDataPath + "/SaveSlot1.dat"))
			new BinaryFormatter().Serialize(file, new Foreign());

		Assert.Throws<SerializationException>(() => new SaveAndLoad().LoadGameData());
		// The flag stays false, so the type was refused before any instance was built.
		Assert.False(Foreign.created);
	}
}
