/*
 * Plays an array of sprites on either a UI Image or a SpriteRenderer, one frame per call to
 * Animate once 1/fps seconds have passed, looping back to the start. It can halt after a chosen
 * frame until ContinueAnimation is called.
 */
using UnityEngine;

public class SpriteAnimation 
{	
	private UnityEngine.UI.Image image;
	private SpriteRenderer spriteRenderer;
	private int currentFrame;
	private int totalFrames;
	private int fps;
	private Sprite[] frames;
	private float divisor;
	private float time;
	private float timeSnap;
	private bool haltedAnimation;
	private int pauseFrameNo = -1;

	/*
	 * Used for UI images but set output and take in UI.image to the constructor
	 */
	public SpriteAnimation(UnityEngine.UI.Image image,int framesPerSecond,Sprite[] frames)
	{
		SetFPS (framesPerSecond);
		this.frames = frames;
		this.image = image;
		currentFrame = 0;
		totalFrames = frames.Length;
		time = Time.time;
		timeSnap = Time.time;
	}

	/*
	 * Used for ingame Sprites only the outout must be of Spriterenderer type
	 */
	public SpriteAnimation(UnityEngine.SpriteRenderer sr,int framesPerSecond,Sprite[] frames)
	{
		SetFPS (framesPerSecond);
		this.frames = frames;
		this.spriteRenderer = sr;
		currentFrame = 0;
		totalFrames = frames.Length;
		time = Time.time;
		timeSnap = Time.time;
	}

	public void StopOnFrame(int frameNo)
	{
		// Stored plus one because Animate compares after incrementing: StopOnFrame(2) shows frame
		// 2, moves currentFrame to 3 and halts there.
		pauseFrameNo = frameNo+1;
	}

	public void ContinueAnimation()
	{
		// Timing is not reset, so the next frame may show on the first Animate call.
		haltedAnimation = false;
	}

	public bool isAnimationPaused()
	{
		return haltedAnimation;
	}

	private void SetFPS(int fps)
	{
		this.divisor = 1.0f / fps;
	}

	public void Animate()
	{
		time = Time.time - timeSnap;
		if (!haltedAnimation) 
		{
			if (time > divisor) 
			{
				if (image) 
				{
					image.sprite = frames [currentFrame];
				}
				if (spriteRenderer) 
				{
					spriteRenderer.sprite = frames [currentFrame];
				}
				currentFrame++;

				// The pause check runs before the wrap, so stopping on the last frame also works.
				if (currentFrame == pauseFrameNo) 
				{
					haltedAnimation = true;
					pauseFrameNo = -1;
				}

				if (currentFrame == totalFrames) 
				{
					currentFrame = 0;
				}
				timeSnap = Time.time;
			}
		}
	}
}
