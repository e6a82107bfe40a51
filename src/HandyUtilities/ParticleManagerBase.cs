/*
 * Abstract MonoBehaviour base holding one static T field per constructed generic type.
 */
using UnityEngine;

namespace HandyUtilities
{
    public abstract class ParticleManagerBase<T> : MonoBehaviour
    {
        protected static T m_instance;
    }
}
