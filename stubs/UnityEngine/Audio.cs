// Stand-in for Unity's engine: audio and Resources. There is no sound device: each Play and PlayOneShot
// prints one line with the clip's name, pitch and volume. A source's time runs on with the frames and a
// clip stops at its end unless it loops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = true;
            Print(clip);
        }

        public void PlayOneShot(AudioClip clip) { Print(clip); }

        public void Stop()
        {
            time = 0;
            isPlaying = false;
        }

        void Print(AudioClip played)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Sound {0} pitch {1:F2} volume {2:F2}", played.name, pitch, volume));
        }

        internal override void Tick(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime * pitch;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }

    public static class Resources
    {
        /// <summary>The clips of the WAV files under Resources/path/ beside the program, named by file.</summary>
        public static Object[] LoadAll(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var clips = new List<Object>();
            if (!Directory.Exists(folder)) return clips.ToArray();
            string[] files = Directory.GetFiles(folder, "*.wav");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                byte[] wav = File.ReadAllBytes(file);
                int bytesPerSecond = BitConverter.ToInt32(wav, 28);
                for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
                    if (Encoding.ASCII.GetString(wav, at, 4) == "data")
                        clips.Add(new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)BitConverter.ToInt32(wav, at + 4) / bytesPerSecond });
            }
            return clips.ToArray();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>An empty placeholder: the scripts import the namespace and use none of it.</summary>
    public class AudioMixer : Object { }
}
