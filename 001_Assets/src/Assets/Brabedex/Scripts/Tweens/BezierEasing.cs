/*
 * Eases a ratio along a cubic Bezier curve from (0,0) to (1,1) shaped by two control points: Ease
 * first solves for the curve parameter whose x equals the ratio, then returns that parameter's y.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class BezierEasing : IEasing
    {
        private const int NewtonIterations = 4;

        private readonly Vector2 _startControl;
        private readonly Vector2 _endControl;
        
        public BezierEasing(Vector2 startControl, Vector2 endControl)
        {
            _startControl = startControl;
            _endControl = endControl;
        }
    
        public float Ease(float ratio)
        {
            // When each control point lies on the diagonal the curve is the line y = x, so the
            // ratio is returned unchanged.
            if (_startControl.x == _startControl.y && _endControl.x == _endControl.y)
            {
                return ratio;
            }
            else
            {
                return CalcBezier(GetTForX(ratio), _startControl.y, _endControl.y);
            }
        }

        private float A (float aA1, float aA2)
        {
            return (1.0f - 3.0f * aA2 + 3.0f * aA1);
        }
    
        private float B (float aA1, float aA2)
        {
            return (3.0f * aA2 - 6.0f * aA1);
        }
        
        private float C (float aA1)
        {
            return (3.0f * aA1);
        }
        
        /// <summary>
        /// Evaluates A·t³ + B·t² + C·t in Horner form, the cubic Bezier coordinate when the end
        /// points are 0 and 1.
        /// </summary>
        private float CalcBezier (float aT, float aA1, float aA2)
        {
            return ((A(aA1, aA2) * aT + B(aA1, aA2)) * aT + C(aA1)) * aT;
        }
        
        /// <summary>
        /// Derivative of CalcBezier, 3A·t² + 2B·t + C, used as the Newton step's slope.
        /// </summary>
        private float GetSlope (float aT, float aA1, float aA2)
        {
            return (3.0f * A(aA1, aA2) * aT * aT + 2.0f * B(aA1, aA2) * aT + C(aA1));
        }
    
        /// <summary>
        /// Starts from t = x and runs four Newton steps with no convergence test; a zero slope
        /// stops early. Example: x controls 0 and 1 give x(t) = −2t³ + 3t², so for x = 0.5 the
        /// guess 0.5 is already exact.
        /// </summary>
        private float GetTForX (float aX)
        {
            float aGuessT = aX;
            for (var i = 0; i < NewtonIterations; ++i)
            {
                var currentSlope = GetSlope(aGuessT, _startControl.x, _endControl.x);
                if (currentSlope == 0.0)
                {
                    return aGuessT;
                }

                var currentX = CalcBezier(aGuessT, _startControl.x, _endControl.x) - aX;
                aGuessT -= currentX / currentSlope;
            }

            return aGuessT;
        }
    }
}
