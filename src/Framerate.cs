/*
 * Counts frames and, each time more than updateInterval seconds of real time pass, shows frames
 * per second and milliseconds per frame in text, then starts counting again; 120 frames over 2 s
 * shows 60 FPS and 16.7 ms.
 */
using UnityEngine;

public class Framerate : MonoBehaviour
{
	public Framerate()
	{
	}

	public tk2dTextMesh text;

	public float updateInterval = 1f;
	
	private float lastInterval;
	private int frames;

   void Start()
   {
      lastInterval = Time.realtimeSinceStartup;
		frames = 0;
   }

	void Update()
	{
		frames++;
		float end = Time.realtimeSinceStartup;
		if (end > lastInterval + updateInterval)
		{
			float fps = frames / (end - lastInterval);
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
			text.text = fps.ToString("f2") + "FPS  :  " + ms.ToString("f1") + "ms";
         text.Commit();
			frames = 0;
			lastInterval = end;
		}
	}
}
