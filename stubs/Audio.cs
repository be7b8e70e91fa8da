// Stand-in for the XNA Game Studio 2.0 framework (not the real library): XACT audio with no sound
// device. The engine and banks open their files (backslashes in the paths are taken as separators)
// and throw when one is missing; a cue prints one line when it is played or stopped.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile)
        {
            XactFile.Open(settingsFile);
        }

        public void Dispose() { }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            XactFile.Open(nonStreamingWaveBankFilename);
        }

        public void Dispose() { }
    }

    public class SoundBank : IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            XactFile.Open(filename);
        }

        public Cue GetCue(string name) => new Cue(name);

        public void Dispose() { }
    }

    public class Cue
    {
        internal Cue(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void Play()
        {
            Console.WriteLine("sound: play " + Name);
        }

        public void Stop(AudioStopOptions options)
        {
            Console.WriteLine("sound: stop " + Name);
        }
    }

    static class XactFile
    {
        internal static void Open(string path)
        {
            using (File.OpenRead(path.Replace('\\', '/'))) { }
        }
    }
}
