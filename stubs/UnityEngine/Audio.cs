// Stand-in for the Unity engine: audio clips and sources. Nothing is heard; a source keeps its
// play time, advanced each frame, and reads its spectrum from the clip's samples.
using System;

namespace UnityEngine {
	public enum FFTWindow { BlackmanHarris }

	public class AudioClip : Object {
		float[] samples;
		int channels;
		int frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = new float[lengthSamples * channels];
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}

		public bool SetData(float[] data, int offsetSamples) {
			Array.Copy(data, 0, samples, offsetSamples * channels, Math.Min(data.Length, samples.Length - offsetSamples * channels));
			return true;
		}

		// Seconds.
		public float length { get { return (float)samples.Length / channels / frequency; } }

		internal float Sample(int index, int channel) {
			int at = index * channels + channel;
			return index >= 0 && at < samples.Length ? samples[at] : 0;
		}

		internal int SampleAt(float seconds) {
			return (int)(seconds * frequency);
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		bool playing;
		internal float playTime;

		public bool isPlaying { get { return playing && clip && playTime < clip.length; } }

		public void Play() {
			playing = true;
			playTime = 0;
		}

		public void Stop() {
			playing = false;
		}

		// The magnitude spectrum of 2 * numSamples windowed samples from the play time on, in
		// numSamples bins up to half the sample rate; zeros while nothing plays.
		public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) {
			float[] spectrum = new float[numSamples];
			if (!isPlaying) {
				return spectrum;
			}
			int size = numSamples * 2;
			int start = clip.SampleAt(playTime);
			double[] windowed = new double[size];
			double windowSum = 0;
			for (int i = 0; i < size; i++) {
				double phase = 2 * Math.PI * i / (size - 1);
				double weight = 0.35875 - 0.48829 * Math.Cos(phase) + 0.14128 * Math.Cos(2 * phase) - 0.01168 * Math.Cos(3 * phase);
				windowed[i] = clip.Sample(start + i, channel) * weight;
				windowSum += weight;
			}
			for (int k = 0; k < numSamples; k++) {
				double re = 0, im = 0;
				for (int i = 0; i < size; i++) {
					double angle = 2 * Math.PI * k * i / size;
					re += windowed[i] * Math.Cos(angle);
					im -= windowed[i] * Math.Sin(angle);
				}
				spectrum[k] = (float)(2 * Math.Sqrt(re * re + im * im) / windowSum * volume);
			}
			return spectrum;
		}
	}
}
