/*
 * Implements a collectible bonus letter whose serialized 16-bit mask says which start points it
 * may appear at. While loading, each letter adds to a static per-level table of how many letters
 * use each start point. When a level starts, OnLevelStarted hides the letter for the first tower
 * while its tutorial is unfinished, when its mask misses the start point, when GameState.index is
 * not below letterCount, or when the count for GameState.index and the start point is zero.
 * Otherwise, while the count is above one, a coin flip may hide the letter and decrement the
 * count. The letter that stays visible sets the count to zero, so every letter checked after it
 * for that start point is hidden. Collect hands the letter to UILetterBank.
 */
using UnityEngine;
using System;
using System.IO;

public class BonusLetter : CollectibleSwap
{
	public const int letterCount = 5;
	[SerializeField, HideInInspector]
	public int startPoints;
	public GameObject[] letterMeshes;
	public int index { get; protected set; }

	protected bool _collected;
	/// <summary>
	/// Shared by every letter and cleared when any letter is destroyed. It is filled by level index
	/// during loading and read with GameState.index in OnLevelStarted.
	/// </summary>
	protected static int[][] _startPointLetters;

    public override byte versionNumber
    {
        get
        {
            return (byte)Mathf.Max(base.versionNumber, 3);
        }
    }
    private void OnDestroy()
    {
        _startPointLetters = null;
    }
    public override void Free()
    {
		// A collected letter belongs to the letter bank, so it is not returned to the pool.
		if (_collected)
			return;
		
        base.Free();
    }
    public override void FreeActive()
    {
		if (_collected)
			return;
		
        base.FreeActive();
    }
    public override void SerializeData(System.IO.BinaryWriter writer)
    {
        base.SerializeData(writer);

        // Only the low 16 bits are kept, which matches the 16 counters per level.
        writer.Write((ushort)startPoints);
    }
    public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
    {
        base.DeserializeData(reader, version, levelMatrix);

        if (version >= 3)
            startPoints = reader.ReadUInt16();
        else
            startPoints = 0;

		int level = LevelReader.currentLoadingIndex;

		// Created on first use, with one row per level of the tower being loaded and 16
		// start-point counters per row.
		if (_startPointLetters == null)
			_startPointLetters = new int[LevelReader.currentTower.levelCount][];

		if (_startPointLetters[level] == null)
			_startPointLetters[level] = new int[16];

		for (int i = 0; i < _startPointLetters[level].Length; i++)
		{
			// For example, startPoints = 5 (binary 101) increments counters 0 and 2.
			int iBit = 1 << i;

			if ((iBit & startPoints) == iBit)
				_startPointLetters[level][i]++;
		}

		_collected = false;
    }
	public override void OnLevelStarted (int startIndex)
	{
		base.OnLevelStarted (startIndex);

		int iBit = 1 << startIndex;
        int letter = GameState.index;

        if (GameState.currentTower.index == 0 && !GameState.currentTower.tutorialComplete)
        {
            SetActive(false);
            return;
        }

		if ((iBit & startPoints) != iBit)
		{
			SetActive(false);
			return;
		}
	
        if (letter >= letterCount)
        {
            SetActive(false);
            return;
        }

	    if (_startPointLetters[letter][startIndex] == 0)
		{
			SetActive(false);
			return;
		}

        // With two or more candidate letters, each one has an even chance of stepping aside for a
        // later one. Stepping aside lowers the count, so the last candidate always stays.
        if (_startPointLetters[letter][startIndex] > 1 && UnityEngine.Random.Range(0, 2) == 0)
		{
			_startPointLetters[letter][startIndex]--;
			SetActive(false);
			return;
		}

		// Claims the start point, so every letter checked after this one for the same slot finds 0
		// and hides.
		_startPointLetters[letter][startIndex] = 0;
		
		index = letter;

		for (int i = 0; i < letterMeshes.Length; i++)
			letterMeshes[i].SetActive(letter == i);

		if (swapObject != null)
			swapObject.SetActive(false);

		collider.enabled = true;
	}
	public override void Collect ()
	{
		// Detached and removed from the animator before banking. The _collected flag then blocks
		// Free and FreeActive.
		_transform.parent = null;
		CollectibleAnimator.instance.Remove(this);
		collider.enabled = false;
		
		UILetterBank.instance.AddLetter(this);
		_collected = true;

		SFXManager.PlaySound("letter");
	}
}
