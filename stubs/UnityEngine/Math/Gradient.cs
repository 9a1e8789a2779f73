// Stand-in for UnityEngine.Gradient, GradientColorKey, GradientAlphaKey and GradientMode (the
// engine's colour ramp, a serialized field in the project): keys kept as set, Evaluate blends
// linearly between the keys around the time (or steps, in Fixed mode). A new gradient is white
// and opaque from 0 to 1, as in the editor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient : IEquatable<Gradient>
    {
        private GradientColorKey[] m_ColorKeys;
        private GradientAlphaKey[] m_AlphaKeys;

        public GradientMode mode;

        public Gradient()
        {
            m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
            mode = GradientMode.Blend;
        }

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            if (keys == null)
            {
                return new T[0];
            }
            List<T> list = new List<T>(keys);
            // A stable sort by time, so keys at the same time keep their order.
            List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < list.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, T>(i, list[i]));
            }
            indexed.Sort((a, b) =>
            {
                int c = time(a.Value).CompareTo(time(b.Value));
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            T[] result = new T[indexed.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = indexed[i].Value;
            }
            return result;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int lo;
                int hi;
                float t;
                Find(m_ColorKeys.Length, i => m_ColorKeys[i].time, time, out lo, out hi, out t);
                c = Color.LerpUnclamped(m_ColorKeys[lo].color, m_ColorKeys[hi].color, t);
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int lo;
                int hi;
                float t;
                Find(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, time, out lo, out hi, out t);
                alpha = Mathf.LerpUnclamped(m_AlphaKeys[lo].alpha, m_AlphaKeys[hi].alpha, t);
            }
            c.a = alpha;
            return c;
        }

        // The keys around time and how far between them (0 in Fixed mode: the next key's value holds
        // from its own time on, so a time between keys takes the later key).
        private void Find(int count, Func<int, float> keyTime, float time, out int lo, out int hi, out float t)
        {
            if (time <= keyTime(0))
            {
                lo = 0;
                hi = 0;
                t = 0f;
                return;
            }
            if (time >= keyTime(count - 1))
            {
                lo = count - 1;
                hi = count - 1;
                t = 0f;
                return;
            }
            int k = 1;
            while (k < count - 1 && keyTime(k) < time)
            {
                k++;
            }
            if (mode == GradientMode.Fixed)
            {
                lo = k;
                hi = k;
                t = 0f;
                return;
            }
            lo = k - 1;
            hi = k;
            float span = keyTime(hi) - keyTime(lo);
            t = span > 0f ? (time - keyTime(lo)) / span : 1f;
        }

        public override bool Equals(object o)
        {
            return Equals(o as Gradient);
        }

        public bool Equals(Gradient other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (mode != other.mode || m_ColorKeys.Length != other.m_ColorKeys.Length || m_AlphaKeys.Length != other.m_AlphaKeys.Length)
            {
                return false;
            }
            for (int i = 0; i < m_ColorKeys.Length; i++)
            {
                if (!m_ColorKeys[i].color.Equals(other.m_ColorKeys[i].color) || m_ColorKeys[i].time != other.m_ColorKeys[i].time)
                {
                    return false;
                }
            }
            for (int i = 0; i < m_AlphaKeys.Length; i++)
            {
                if (m_AlphaKeys[i].alpha != other.m_AlphaKeys[i].alpha || m_AlphaKeys[i].time != other.m_AlphaKeys[i].time)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return m_ColorKeys.Length ^ (m_AlphaKeys.Length << 8) ^ ((int)mode << 16);
        }
    }
}
