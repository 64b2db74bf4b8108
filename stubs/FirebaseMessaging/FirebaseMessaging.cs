// Stand-in for the Firebase Messaging push service: one random token per install, handed to each new handler on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string pToken)
        {
            Token = pToken;
        }

        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> _tokenReceived;
        private static string _token;
        private static TokenDelivery _delivery;

        static FirebaseMessaging()
        {
            EngineHost.OnReset += HandleReset;
        }

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                _tokenReceived += value;
                if (_delivery == null)
                {
                    _delivery = new GameObject("~FirebaseMessaging").AddComponent<TokenDelivery>();
                }
                _delivery.Add(value);
            }
            remove
            {
                _tokenReceived -= value;
            }
        }

        internal static void Deliver(EventHandler<TokenReceivedEventArgs> pHandler)
        {
            if (_tokenReceived == null || Array.IndexOf(_tokenReceived.GetInvocationList(), pHandler) < 0)
            {
                return;
            }
            if (_token == null)
            {
                // The token is a random GUID written as 32 hex digits. It is made on the first
                // delivery and kept until reset, whereas the real service gets its registration
                // token from its servers.
                _token = Guid.NewGuid().ToString("N");
            }
            pHandler(null, new TokenReceivedEventArgs(_token));
        }

        private static void HandleReset()
        {
            _tokenReceived = null;
            _token = null;
        }
    }

    internal class TokenDelivery : MonoBehaviour
    {
        private readonly List<(EventHandler<TokenReceivedEventArgs> handler, int frame)> _pending =
            new List<(EventHandler<TokenReceivedEventArgs>, int)>();

        internal void Add(EventHandler<TokenReceivedEventArgs> pHandler)
        {
            _pending.Add((pHandler, Time.frameCount));
        }

        private void Update()
        {
            // Handlers added in an earlier frame get the token now.
            var due = _pending.FindAll(p => p.frame < Time.frameCount);
            _pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach (var entry in due)
            {
                FirebaseMessaging.Deliver(entry.handler);
            }
        }
    }
}
