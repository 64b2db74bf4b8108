// Stand-in for the Master Audio package: keeps the bus and playlist mute state (there is no audio device).
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private static readonly HashSet<string> _mutedBuses = new HashSet<string>();

        static MasterAudio()
        {
            EngineHost.OnReset += HandleReset;
        }

        public static bool PlaylistsMuted { get; private set; }

        public static bool IsBusMuted(string pBusName)
        {
            return _mutedBuses.Contains(pBusName);
        }

        public static void MuteBus(string pBusName)
        {
            _mutedBuses.Add(pBusName);
        }

        // The second argument (resume what was playing) has nothing to act on here.
        public static void UnmuteBus(string pBusName, bool pResume)
        {
            _mutedBuses.Remove(pBusName);
        }

        public static void MuteAllPlaylists()
        {
            PlaylistsMuted = true;
        }

        public static void UnmuteAllPlaylists()
        {
            PlaylistsMuted = false;
        }

        private static void HandleReset()
        {
            _mutedBuses.Clear();
            PlaylistsMuted = false;
        }
    }
}
