/*
 * Plays sprite animations from a Hashtable given to config, where each named entry holds a speed,
 * a loop flag and a frames array of Resources paths. Play loads one entry's settings and shows
 * frame 0. Update then steps frames on accumulated time and draws each onto the SpriteRenderer
 * found in Start.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class animationManager : MonoBehaviour
{
	private System.Collections.Hashtable data;
	private SpriteRenderer spriteRef;

	private bool isPlaying = false;
	private string animPlaying = "";

	private float speed;
	private int totalFrames;
	private bool isLoop;

	private int currentFrame;

	private float ownTime;

	public virtual void Start()
	{
		spriteRef = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}
	
	public virtual bool isPlayingAnimation()
	{
		return isPlaying;	
	}
	
	
	public virtual void Play(string animName)
	{
		// Asking for the animation already playing is ignored, so Play can be called every frame
		// without restarting it.
		if(animPlaying == animName) 
			return;
		
		animPlaying = animName;	
		
		isPlaying = true;
		currentFrame = 0;
		
		// Seconds per frame: a speed of 10 gives 1.0 / 10 = 0.1.
		speed =  1.0f / ( (int)((System.Collections.Hashtable)this.data[animPlaying])["speed"] * 1.0f );
		totalFrames = ((System.Collections.Hashtable[])((System.Collections.Hashtable)this.data[animPlaying])["frames"]).Length;
		isLoop = (bool)((System.Collections.Hashtable)this.data[animPlaying])["loop"];
		
		_draw(0);
		
	}
	
	
	public virtual void Stop()
	{
		isPlaying = false;	
		animPlaying = "";
		currentFrame = 0;
	}
	
	public virtual void _draw(int frame)
	{
		Hashtable ht = ((Hashtable[])((System.Collections.Hashtable)this.data[animPlaying])["frames"])[frame] as Hashtable;
		string path = (string)ht["path"];
		
		spriteRef.sprite = (Sprite)Resources.Load(path, typeof(Sprite));
	}
	
	public virtual void Update()
	{
		if(isPlaying == false)
			return;
		
		ownTime += myTime.deltaTime;
		
		if(ownTime >= speed)
		{
			ownTime = 0;
			currentFrame++;
			
			// A non-looping animation stops past its last frame, clearing animPlaying so that name
			// can play again.
			if(currentFrame >= totalFrames)
			{
				if(isLoop == false)
				{
					Stop();
				}
				else
				{
					currentFrame = 0;	
				}	
			}
		}
		
		if(isPlaying)
			_draw(currentFrame);
		
	}
	
	public virtual void config(System.Collections.Hashtable d)
	{
		Debug.Log("INICIO ANIMATION MANAGER");
		this.data = d;
	}
	
	public virtual void Main()
	{
	}
}
