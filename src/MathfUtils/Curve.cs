/*
 * Evaluates a uniform cubic B-spline at a parameter given in point indices, as a sum of the
 * control points weighted by the cubic basis.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathfUtils {
	public class Curve {
		/// <summary>
		/// Bスプライン補間でベジェの計算
		/// </summary>
		public static Vector3 B_Ppline3(ref List<Vector3> points, float i_dT)
		{
			int i,j;
			float dx, _dT;
			Vector3 v= Vector3.zero;

			// Indices -2 to Count+1 are clamped to the end points. At i_dT=1 the weights come to
			// 1/6, 4/6 and 1/6 for points 0, 1 and 2.
			for(i=-2; i<=points.Count+1; i++)
			{
				j = i;
				if(i < 0 )j = 0; 
				else if(i > points.Count-1) j = points.Count - 1;

				dx = i_dT - i;
				if(dx<0f)dx = -dx;

				if(dx< 1)
				{
					_dT = ((3.0f * dx * dx * dx) - (6.0f * dx * dx) + 4) / 6.0f;
				}
				else if(dx<2)
				{
					dx = dx - 2.0f;
					_dT = (-1.0f * dx * dx * dx) / 6.0f;
				}
				else 
				{
					_dT = 0;
				}

				v.x += _dT * points[j].x;
				v.y += _dT * points[j].y;
				v.z += _dT * points[j].z;
			}
			return v;
		}

	}
}
