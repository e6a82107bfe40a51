/*
 * Owns the list of playable characters and keeps their unlock and hidden flags in step with saved
 * data. Init drops entries flagged for removal, sorts by order, assigns indices and replaces each
 * prefab with an inactive scene instance. LoadCharacters and SaveCharacters copy flags between the
 * list and a save array matched by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Database : MonoBehaviour 
{
    public VoxelSelector selector;
    public RemoveAds removeads;
	public List<Character> charachters => _charachters;
	[SerializeField] List<Character> _charachters = new List<Character>();
	/// <summary>
	/// The array is matched to the list by index and resized to the list's length. With 3 saved
	/// entries and 5 characters, the first three load their flags and the last two get fresh
	/// entries, with default characters counted as unlocked. A longer array is truncated, and data
	/// must not be null because its Length is read.
	/// </summary>
	public Character.Data[] LoadCharacters(Character.Data[] data)
	{
		_charachters.RemoveAll(c => c.remove);
		int count = data.Length;
		if (_charachters.Count != data.Length)
		{
			Array.Resize(ref data, _charachters.Count);
		}
		for (int i = 0; i < _charachters.Count; i++)
		{
			if (i < count)
			{
				_charachters[i].Load(data[i]);
			}
			else
			{
				data[i] = new Character.Data()
				{
					hidden = _charachters[i].hidden,
					unlocked = _charachters[i].unlocked || _charachters[i].defaultCharacter
				};
			}
		}
		return data;
	}
	/// <summary>
	/// The array needs at least as many entries as the list; each entry is overwritten in place
	/// with the character's current flags.
	/// </summary>
	public Character.Data[] SaveCharacters(Character.Data[] data)
	{
		for (int i = 0; i < _charachters.Count; i++)
		{
			data[i] = _charachters[i].Save(data[i]);
		}
		return data;
	}
	public void Init()
	{
		_charachters.RemoveAll(c => c.remove);
		charachters.Sort((a, b) => a.Order.CompareTo(b.Order));
		for (int i = 0; i < _charachters.Count; i++)
		{
			_charachters[i].index = i;
			_charachters[i].productID = _charachters[i].productID.Replace("com.LorvoRix.TwistyBoard","com.ixnolix.games.twistyboard");
			// The prefab reference is replaced by the new instance, so SetCharacter later works
			// with this inactive scene copy.
			_charachters[i].prefab = Instantiate(_charachters[i].prefab);
			var b = _charachters[i].prefab.transform.Find("board");
			// Only characters whose model has a board child get a saved board pose.
			if (b)
			{
				_charachters[i].boardPos = new RigidbodyPosition(b.GetComponent<Rigidbody>());
			}
			_charachters[i].prefab.SetActive(false);
		}
	}
}

[System.Serializable]
public class Character : VoxelObject, Purchaser.GameProduct
{
	public string name;
	public bool defaultCharacter;
	public bool remove;
	public GameObject prefab;
	public GameObject preview;
	public Material lockedMat;
	public string productID;
	public int index;
	public int order;
	public bool special;
	public bool random;
	public bool unlocked;
	public bool hidden;
    public bool halloweenPack;
    public bool halloween;
    public bool packAll;
	public bool unlockedByVideo;
	public bool unlockByVideoEnabled;
	public int Order => order;
	public GameObject Prefab => prefab;
	public GameObject Preview => preview;
	public Material LockedMat => lockedMat;
	public bool Unlocked => unlocked;
    public bool UnlockedByVideo => unlockedByVideo;
    public bool UnlockByVideoEnabled => unlockByVideoEnabled;
    /// <summary>
    /// A default character always ends up unlocked, whatever the save says.
    /// </summary>
    public void Load(Data data)
	{
		unlocked = data.unlocked || defaultCharacter;
		hidden = data.hidden;
	}
	public Data Save(Data data)
	{
		data.unlocked = unlocked;
		data.hidden = hidden;
		return data;
	}
	public RigidbodyPosition boardPos;
	public bool Hidden => hidden;
	public int Index => index;
	public string ProductID => productID;
	[System.Serializable]
	public class Data
	{
		public bool unlocked;
		public bool hidden;
	}
}

/// <summary>
/// Purchasable product holding only an unlocked flag, loaded from and saved to its own Data record.
/// </summary>
[System.Serializable]
public class RemoveAds : Purchaser.GameProduct
{
    public int index;
    public string name;
    public string productID;
    public bool unlocked;
    public int Index => index;
    public bool Unlocked => unlocked;
    public void Load(Data data)
    {
        unlocked = data.unlocked;
    }
    public Data Save(Data data)
    {
        data.unlocked = unlocked;
        return data;
    }

    public string ProductID => productID;

    [Serializable]
    public class Data
    {
        public bool unlocked;
    }
}
