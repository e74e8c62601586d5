// Stand-in for Unity's AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        // Keys sorted by time. Never changed in place, so clones may share it.
        Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set
            {
                _keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return _keys.Length; } }

        public Keyframe this[int index] { get { return _keys[index]; } }

        // Cubic Hermite between the two keys around time (out tangent of the left key, in tangent of the right),
        // clamped to the first/last value outside the keys. An infinite tangent makes the segment a step.
        public float Evaluate(float time)
        {
            int n = _keys.Length;
            if (n == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            if (time >= _keys[n - 1].time) return _keys[n - 1].value;
            int i = 1;
            while (_keys[i].time < time) i++;
            Keyframe k0 = _keys[i - 1], k1 = _keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }
    }
}
