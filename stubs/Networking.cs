// A stand-in for Unity's networking (UNet) and assertions, not the real ones: no transport. The host sets who is
// server, local player and authority on each object's NetworkIdentity; a Command or ClientRpc is a plain call that
// runs in place, as on a host.
using System;

namespace UnityEngine.Networking
{
    public class NetworkIdentity : MonoBehaviour
    {
        public bool isServer, isLocalPlayer, hasAuthority;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get { return GetComponent<NetworkIdentity>().isServer; } }
        public bool isLocalPlayer { get { return GetComponent<NetworkIdentity>().isLocalPlayer; } }
        public bool hasAuthority { get { return GetComponent<NetworkIdentity>().hasAuthority; } }
    }

    public class Command : Attribute
    {
        public int channel;
    }

    public class ClientRpc : Attribute
    {
        public int channel;
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull<T>(T value) where T : class
        {
            if (value == null)
            {
                throw new Exception("Assertion failure. Value was Null");
            }
        }
    }
}
