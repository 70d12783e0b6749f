// Stand-in for the Plugin.SimpleAudioPlayer package: the player reports each sound it plays (in the app's log and in Played).
using System;
using System.Collections.Generic;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        double Volume { get; set; }
        bool Load(string fileName);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SimpleAudioPlayerImplementation();

        // The files played, oldest first.
        public static readonly List<string> Played = new List<string>();

        sealed class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
        {
            string file;
            public double Volume { get; set; } = 1;
            public bool Load(string fileName) { file = fileName; return true; }

            public void Play()
            {
                lock (Played) Played.Add(file);
                Console.Error.WriteLine("SimpleAudioPlayer: plays " + file + " at volume " + Volume);
            }
        }
    }
}
