/*
 * Holds a from/to pair that Evaluate interpolates at a clamped time, with an optional exponent
 * that shapes the curve.
 */
using UnityEngine;
using System.Linq;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class MathUtils
    {
        public class FloatFromTo
        {
            public float m_from;
            public float m_to;
            public float m_exp;

            public FloatFromTo(float from, float to, float exp = 1.0f)
            {
                m_from = from;
                m_to = to;
                m_exp = exp;
            }

            public float Evaluate(float lerpTime)
            {
                float lerp = Mathf.Clamp(lerpTime, 0.0f, 1.0f);

                if (m_exp != 1.0f)
                {
                    // Ease out: with exponent 2 and time 0.5, lerp becomes 1 - 0.25 = 0.75; an
                    // exponent of 1 stays linear.
                    lerp = 1.0f - Mathf.Pow(1.0f - lerp, m_exp);
                }

                return Mathf.Lerp(m_from, m_to, lerp);
            }
        }
    }
}
