// Stand-in for the Cinemachine package: a virtual camera and its noise component (nothing is rendered).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        // The component of that type on this object or its children.
        public T GetCinemachineComponent<T>()
        {
            return GetComponentInChildren<T>();
        }
    }

    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain;
    }
}
