/*
 * Each frame, pulses this object's uniform scale with the audio on a GameObject named Music, using
 * the mean of 64 spectrum bins from channel 0.
 */
using UnityEngine;
using SmartLocalization;

public class ScaleByMusic : MonoBehaviour {
	
	private AudioSource Audio;
	private float minsize = 1f;
	private float maxsize = 1.1f;
	
	private void Start () {
		GameObject obj = GameObject.Find("Music");
		if (obj) {
			Audio = obj.GetComponent<AudioSource>();
		}
    }
	
	private void Update () {
		
		if (Audio != null) {
		    float[] spectrum = Audio.GetSpectrumData(64, 0, FFTWindow.BlackmanHarris);

			float size = 0;
			
		    for (int i = 0; i < spectrum.Length; i++) {
		        size += spectrum[i];
		    }
			
			// The mean is multiplied by 100, so an average bin of 0.0105 gives a scale of 1.05;
			// results are clamped to between 1 and 1.1.
			size = (size/spectrum.Length) * 100f;
			
			if (size > maxsize) {
				size = maxsize;
			}
			
			if (size < minsize) {
				size = minsize;
			}

			transform.localScale = new Vector3(size , size , size );
		}
	}
}
