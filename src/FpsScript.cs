/*
 * Every updateInterval seconds, averages timeScale divided by deltaTime over the frames counted.
 * It writes that figure with the elapsed time, screen size and main camera fov to this object's
 * guiText, then resets the counters.
 */
using UnityEngine;

public class FpsScript : MonoBehaviour
{
	public bool showFPS = true;
	
	public float updateInterval = 0.5f;
	
	private float accum;
	
	private int frames;
	
	private float timeleft;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (this.showFPS)
		{
			this.timeleft -= Time.deltaTime;
			this.accum += Time.timeScale / Time.deltaTime;
			this.frames++;
			if (this.timeleft <= 0f)
			{
				float fps = this.accum / this.frames;
				base.guiText.text = "Time = " + Time.time + " segs - Screen: w:" + Screen.width + " h:" + Screen.height + " - Fps = " + fps + " - fov:" + Camera.main.fov;
				this.timeleft = this.updateInterval;
				this.accum = 0f;
				this.frames = 0;
			}
		}
	}
}
