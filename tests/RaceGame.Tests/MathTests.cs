using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    public class MathTests
    {
        static void Near(Vector3 expected, Vector3 actual, float tol = 1e-4f)
        {
            Assert.True((expected - actual).magnitude < tol, "expected " + expected + " got " + actual);
        }

        [Fact]
        public void EulerRotatesZThenXThenY()
        {
            // Right: z 60 -> (0.5, 0.866, 0); x 30 -> (0.5, 0.75, 0.433); y 45 -> below.
            Quaternion q = Quaternion.Euler(30f, 45f, 60f);
            Near(new Vector3(0.6597396f, 0.75f, -0.0473672f), q * Vector3.right);
            Near(new Vector3(0.6123724f, -0.5f, 0.6123724f), q * Vector3.forward);
            Near(q * Vector3.up, Quaternion.Euler(0f, 45f, 0f) * (Quaternion.Euler(30f, 0f, 0f) * (Quaternion.Euler(0f, 0f, 60f) * Vector3.up)));
        }

        [Fact]
        public void EulerAnglesInvertsEulerInto0To360()
        {
            Near(new Vector3(30f, 45f, 60f), Quaternion.Euler(30f, 45f, 60f).eulerAngles, 1e-3f);
            Near(new Vector3(350f, 340f, 10f), Quaternion.Euler(-10f, -20f, 370f).eulerAngles, 1e-3f);
            Near(Vector3.zero, Quaternion.Euler(0f, 0f, 0f).eulerAngles);
            Vector3 e = Quaternion.Euler(-0.00001f, -0.00001f, 0f).eulerAngles;
            Assert.True(e.x >= 0f && e.x < 360f && e.y >= 0f && e.y < 360f, e.ToString());
            // Beyond 90 in x, and at the gimbal lock, another triple of the same rotation comes back.
            foreach (Vector3 a in new[] { new Vector3(120f, 10f, 20f), new Vector3(90f, 30f, 20f), new Vector3(-90f, 30f, 20f) })
            {
                Quaternion q = Quaternion.Euler(a);
                Quaternion back = Quaternion.Euler(q.eulerAngles);
                Near(q * Vector3.right, back * Vector3.right);
                Near(q * Vector3.forward, back * Vector3.forward);
            }
            // Zeroing one component and rebuilding, as the game does.
            Vector3 r = Quaternion.Euler(20f, 200f, -15f).eulerAngles;
            r.x = 0f;
            Near(new Vector3(0f, 200f, 345f), Quaternion.Euler(r).eulerAngles, 1e-3f);
        }

        [Fact]
        public void CurveIsHermiteBetweenKeysAndClampedOutside()
        {
            var curve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(2f, 1f, 0.5f, 0f));
            // s = 0.5, m0 = 2*2, m1 = 0.5*2: 0.125*4 + 0.5*1 - 0.125*1.
            Assert.Equal(0.875f, curve.Evaluate(1f), 5);
            Assert.Equal(0.671875f, curve.Evaluate(0.5f), 5);
            Assert.Equal(0f, curve.Evaluate(-1f));
            Assert.Equal(1f, curve.Evaluate(5f));
            Assert.Equal(2f, curve.keys[curve.length - 1].time);
        }

        [Fact]
        public void SmoothDampConvergesWithoutOvershoot()
        {
            float x = 0f, v = 0f, prev = 0f;
            for (int i = 0; i < 120; i++)
            {
                x = Mathf.SmoothDamp(x, 10f, ref v, 0.3f, float.PositiveInfinity, 1f / 60f);
                Assert.True(x >= prev && x <= 10f);
                prev = x;
            }
            Assert.True(10f - x < 0.01f, x.ToString());
            // The angle version takes the short way from 350 to 10.
            float a = 350f, va = 0f;
            for (int i = 0; i < 120; i++) a = Mathf.SmoothDampAngle(a, 10f, ref va, 0.3f, float.PositiveInfinity, 1f / 60f);
            Assert.True(a > 369.9f && a <= 370f, a.ToString());
        }

        [Fact]
        public void ApproximatelyUsesRelativeTolerance()
        {
            Assert.True(Mathf.Approximately(1f, 1.0000001f));
            Assert.True(Mathf.Approximately(1000f, 1000.0005f));
            Assert.False(Mathf.Approximately(1000f, 1000.01f));
            Assert.False(Mathf.Approximately(0f, 1e-30f));
            Assert.True(Mathf.Approximately(0f, 0f));
        }

        [Fact]
        public void AnglesAndRangesFollowUnity()
        {
            Assert.Equal(-20f, Mathf.DeltaAngle(10f, 350f), 4);
            Assert.Equal(355f, Mathf.LerpAngle(350f, 10f, 0.25f), 4);
            Assert.Equal(-90f, Vector3.SignedAngle(Vector3.forward, -Vector3.right, Vector3.up), 3);
            bool[] seen = new bool[3];
            for (int i = 0; i < 200; i++) seen[UnityEngine.Random.Range(0, 2)] = true;
            Assert.True(seen[0] && seen[1] && !seen[2]);
        }
    }
}
