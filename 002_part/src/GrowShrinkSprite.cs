/*
 * Reveals or hides a PackedSprite from one edge over a set time, and slides the object so the
 * visible part seems to extend out or pull back in the chosen direction. Grow and Shrink start
 * coroutines that, after an optional delay, set the starting fraction, the mode flags and a
 * back-dated start time. Update then recomputes the visible fraction from GameManager.GameTime
 * each frame and moves the transform by the change since the last frame. The fraction, start time
 * and flags are shared by all of these, so a new call picks up where a running one left off.
 */
using UnityEngine;
using System.Collections;

public class GrowShrinkSprite : MonoBehaviour
{
	public enum eDirection {up,down,left,right};
	/// <summary>
	/// Side the sprite extends toward while growing; the opposite edge is the one passed to the
	/// truncate call, e.g. up uses TruncateBottom.
	/// </summary>
	public eDirection direction;
	public float time;
	public bool bStartTruncated;
	/// <summary>
	/// Visible fraction, 0 to 1, last passed to the sprite.
	/// </summary>
	float truncatePerc = 0;
	PackedSprite sprite;
	/// <summary>
	/// Back-dated by the coroutines so that elapsed time divided by time equals the fraction to
	/// resume from.
	/// </summary>
	float startTime;
	Vector3 startPos;
	/// <summary>
	/// Fraction applied on the previous step; each frame moves by the difference to the new one, so
	/// a complete run adds up to exactly one full size.
	/// </summary>
	float lastPerc;
	bool bGrowing = false;
	bool bShrinking = false;
	/// <summary>
	/// Set when a shrink reaches 0: StartGrow then skips its pull-back, and StartShrink has nothing
	/// left to hide.
	/// </summary>
	bool bWasShrunk = false;
	
	/// <summary>
	/// With bStartTruncated the sprite is fully hidden at 0, but unlike StartGrow the transform is
	/// not moved.
	/// </summary>
	public void Awake()

	{
		sprite = GetComponent<PackedSprite>();
		if( sprite == null)
		{
			Debug.LogError("Could not find packedSprite on object: " + name);
		}
		
		if(bStartTruncated)
		{
			truncatePerc = 0;
			
			switch(direction)
			{
			case eDirection.up:
				sprite.TruncateBottom (truncatePerc);
				break;
			case eDirection.down:
				sprite.TruncateTop (truncatePerc);
				break;
			case eDirection.left:
				sprite.TruncateRight (truncatePerc);
				break;
			case eDirection.right:
				sprite.TruncateLeft (truncatePerc);
				break;
			}
		}
	}
	
	public void Update()
	{
		if(bGrowing)
		{
			// Min clamps to exactly 1, so the equality test below can end the grow. Example: time
			// 2 with 0.5 s elapsed gives 0.25.
			truncatePerc = Mathf.Min(1, (GameManager.GameTime - startTime) / time);
			switch(direction)
			{
			case eDirection.up:
				sprite.TruncateBottom (truncatePerc);
				// Moves by the newly shown share of the world-space size: height 2 at scale 1
				// going from 0.25 to 0.5 moves up 0.5 units.
				transform.Translate(Vector3.up * ( sprite.height * transform.lossyScale.y) * (truncatePerc - lastPerc), Space.World);
				break;
			case eDirection.down:
				sprite.TruncateTop (truncatePerc);
				transform.Translate(Vector3.down  * ( sprite.height * transform.lossyScale.y) * (truncatePerc - lastPerc), Space.World);
				break;
			case eDirection.left:
				sprite.TruncateRight (truncatePerc);
				transform.Translate(Vector3.left  * ( sprite.width * transform.lossyScale.x) * (truncatePerc - lastPerc), Space.World);
				break;
			case eDirection.right:
				sprite.TruncateLeft (truncatePerc);
				transform.Translate(Vector3.right  * ( sprite.width * transform.lossyScale.x) * (truncatePerc - lastPerc), Space.World);
				break;
			}
			lastPerc = truncatePerc;
			if(truncatePerc == 1)
			{
				bGrowing = false;
			}
		}
		else if(bShrinking)
		{
			// Counts down from 1; Max clamps to exactly 0 so the test below can end the shrink.
			truncatePerc = Mathf.Max(0, 1 - (GameManager.GameTime - startTime) / time);
			switch(direction)
			{
			case eDirection.up:
				sprite.TruncateBottom (truncatePerc);
				// Moves against the grow direction by the share just hidden, taking back the grow
				// offset step by step.
				transform.Translate(Vector3.down  * ( sprite.height * transform.lossyScale.y) * (lastPerc - truncatePerc), Space.World);
				break;
			case eDirection.down:
				sprite.TruncateTop (truncatePerc);
				transform.Translate(Vector3.up  * ( sprite.height * transform.lossyScale.y) * (lastPerc - truncatePerc), Space.World);
				break;
			case eDirection.left:
				sprite.TruncateRight (truncatePerc);
				transform.Translate(Vector3.right  * ( sprite.width * transform.lossyScale.x) * (lastPerc - truncatePerc), Space.World);
				break;
			case eDirection.right:
				sprite.TruncateLeft (truncatePerc);
				transform.Translate(Vector3.left  * ( sprite.width * transform.lossyScale.x) * (lastPerc - truncatePerc), Space.World);
				break;
			}
			lastPerc = truncatePerc;
			if(truncatePerc == 0)
			{
				bShrinking = false;
				// Lets a later grow skip its pull-back and makes a later shrink do nothing.
				bWasShrunk = true;
			}
		}
	}
	
	/// <summary>
	/// A grow or shrink started while another runs goes on from the fraction already shown.
	/// </summary>
	public void Grow(float time)
	{
		StartCoroutine(StartGrow(time, 0));
	}
	
	public void Grow(float time, float delay)
	{
		StartCoroutine(StartGrow(time, delay));
		
	}
	
	/// <summary>
	/// The flags are read after the delay, not when Grow was called.
	/// </summary>
	public IEnumerator StartGrow(float inTime, float delay)
	{
		yield return new WaitForSeconds(delay);
		bool bRunning = bGrowing || bShrinking;
		bGrowing = true;
		bShrinking = false;
		time = inTime;
		// Resuming from lastPerc keeps the visible part continuous when a shrink is turned around
		// partway.
		truncatePerc = bRunning ? lastPerc : 0;
		lastPerc = truncatePerc;
		switch(direction)
		{
		case eDirection.up:
			sprite.TruncateBottom (truncatePerc);
			break;
		case eDirection.down:
			sprite.TruncateTop (truncatePerc);
			break;
		case eDirection.left:
			sprite.TruncateRight (truncatePerc);
			break;
		case eDirection.right:
			sprite.TruncateLeft (truncatePerc);
			break;
		default:
			break;
		}
		
		// After a shrink the sprite already sits one full size back, and while one runs it sits back
		// by the hidden fraction; otherwise it is pushed back here so the grow ends at its original
		// position.
		if(bWasShrunk || bRunning)
		{
			bWasShrunk = false;
		}
		else
		{
			switch(direction)
			{
			case eDirection.up:
				transform.Translate(Vector3.down  * ( sprite.height * transform.lossyScale.y), Space.World);
				break;
			case eDirection.down:
				transform.Translate(Vector3.up  * ( sprite.height * transform.lossyScale.y), Space.World);
				break;
			case eDirection.left:
				transform.Translate(Vector3.right  * ( sprite.width * transform.lossyScale.x), Space.World);
				break;
			case eDirection.right:
				transform.Translate(Vector3.left  * ( sprite.width * transform.lossyScale.x), Space.World);
				break;
			}

		}
		// Back-dates the start so Update's first fraction equals lastPerc: with lastPerc 0.4 and
		// time 2, startTime = now - 0.8, and 0.8 / 2 = 0.4.
		startTime = GameManager.GameTime - lastPerc * time;
	}
	
	public void Shrink(float time)
	{
		StartCoroutine(StartShrink(time, 0));
	}
	
	public void Shrink(float time, float delay)
	{
		StartCoroutine(StartShrink(time, delay));
		
	}
	
	/// <summary>
	/// After a completed shrink this does nothing until a grow clears bWasShrunk.
	/// </summary>
	public IEnumerator StartShrink(float inTime, float delay)
	{
		yield return new WaitForSeconds(delay);
		// A finished shrink has already hidden and moved the sprite.
		if(bWasShrunk)
		{
			yield break;
		}
		bool bRunning = bGrowing || bShrinking;
		bShrinking = true;
		bGrowing = false;
		time = inTime;
		// Starts fully visible with no offset, unless a grow or shrink runs.
		truncatePerc = bRunning ? lastPerc : 1;
		lastPerc = truncatePerc;
		switch(direction)
		{
		case eDirection.up:
			sprite.TruncateBottom (truncatePerc);
			break;
		case eDirection.down:
			sprite.TruncateTop (truncatePerc);
			break;
		case eDirection.left:
			sprite.TruncateRight (truncatePerc);
			break;
		case eDirection.right:
			sprite.TruncateLeft (truncatePerc);
			break;
		}

		// Inverse of the grow back-dating: with lastPerc 0.4 and time 2, startTime = now - 1.2,
		// and 1 - 1.2 / 2 = 0.4.
		startTime = GameManager.GameTime - (1 - lastPerc) * time;
	}
}
