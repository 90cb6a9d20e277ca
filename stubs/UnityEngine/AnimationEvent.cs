// Stand-in for Unity's UnityEngine.AnimationEvent: at this time of a clip, the Animator calls functionName on its
// GameObject's scripts (with the string, int or float parameter when the method takes one).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
    }
}
