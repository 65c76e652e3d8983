/*
 * Builds a random ten-point path that advances one unit along z per point. Each frame it draws the
 * path as red debug lines and moves this object along it. Each span from points[seg] to
 * points[seg+1] is a four-point cubic from Cubic_Interpolate, and the first and last spans reuse
 * their end point as the missing neighbour. Update adds step_t to current_t each frame, so one
 * span takes about 100 frames, and the walk wraps to the first span after the last. The object
 * faces its direction of travel and banks with the sideways change in that direction.
 */
using UnityEngine;

public class CubicInterpolateTest : MonoBehaviour {

	private const int length = 10;
	private Vector3[] points = new Vector3 [length];
	private const float step_t = 0.01f;

	private int current_seg = 0;
	private float current_t = 0.0f;
	
	private Vector3 old_direction = Vector3.forward;
	private float old_angle = 0.0f;
	
	private void Start () {
		points [0] = Vector3.zero;
		
		for (int i = 1; i < length; i++) {
			points [i] = new Vector3 (Random.value * 2.0f - 1.0f, Random.value * 2.0f - 1.0f, (float)i);
		}
	}
	
	private void Update () {
	    Vector3 v0 = Vector3.zero;
        Vector3 v1 = Vector3.zero;
        Vector3 v2 = Vector3.zero;
        Vector3 v3 = Vector3.zero;
        
        for (int seg = 0; seg < length - 1; seg++)
        {
            if (seg == 0)  {
                v0 = points[0];
                v1 = points[0];
                v2 = points[1];
                v3 = points[2];
            }
            else if (seg >= 1 && seg <= 7)  {
                v0 = points[seg - 1];
                v1 = points[seg];
                v2 = points[seg + 1];
                v3 = points[seg + 2];
            }
            else if (seg == length - 2)  {
                v0 = points[7];
                v1 = points[8];
                v2 = points[9];
                v3 = points[9];
            }
            
            // At t = 0 the cubic returns v1, which is points[seg] in every branch, so the drawn
            // span starts from here.
            Vector3 last = points[seg];
            
            for (int i = 1; i <= 100; i++) {
                
                float t = i * step_t;
                Vector3 res = Cubic_Interpolate(v0, v1, v2, v3, t);
                Debug.DrawLine(last, res, Color.red);
                last = res;
            }
        }
        
        if (current_seg == 0)  {
            v0 = points[0];
            v1 = points[0];
            v2 = points[1];
            v3 = points[2];
        }
        else if (current_seg >= 1 && current_seg <= 7)  {
            v0 = points[current_seg - 1];
            v1 = points[current_seg];
            v2 = points[current_seg + 1];
            v3 = points[current_seg + 2];
        }
        else if (current_seg == length - 2)  {
            v0 = points[7];
            v1 = points[8];
            v2 = points[9];
            v3 = points[9];
        }
        
        Vector3 curr_position = transform.position;
        Vector3 next_position = Cubic_Interpolate(v0, v1, v2, v3, current_t);
        transform.position = next_position;
        
        Vector3 current_direction = (next_position - curr_position).normalized;
        
        Vector3 dv = current_direction - old_direction;
        
        // Uses the x change of the unit direction per second, clamped to ±2, so the bank target is
        // at most ±60 degrees (2 × 30), in radians.
        float accel = dv.x / Time.deltaTime;
        accel = Mathf.Clamp(accel, -2.0f, 2.0f);
        
        float target_angle = accel * 30.0f * Mathf.Deg2Rad;
        float next_angle = Mathf.Lerp(old_angle, target_angle, Time.deltaTime * 5.0f);
        Vector3 newUp = new Vector3(Mathf.Sin(next_angle), Mathf.Cos(next_angle), 0);
        transform.rotation = Quaternion.LookRotation(current_direction, newUp);

        current_t += step_t;
        
        // After 100 additions of 0.01, current_t may be just short of 1.0, and Approximately still
        // ends the span there.
        if (current_t > 1.0f || Mathf.Approximately(current_t, 1.0f)) {
            
            current_seg++;
            current_t = 0.0f;
            
            if (current_seg >= length - 1) {
                current_seg = 0;
            }
        }
        
        old_direction = current_direction;
        old_angle = next_angle;
    }
	
	private Vector3 Cubic_Interpolate (Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float t)
    {
        // Tracing the coefficients shows t = 0 gives v1 and t = 1 gives v2, so v0 and v3 only
        // shape the curve between them.
        Vector3 c3 = v3 - v2 - (v0 - v1);
        Vector3 c2 = v0 - v1 - c3;
        Vector3 c1 = v2 - v0;
        Vector3 c0 = v1;

        return c3*t*t*t + c2*t*t + c1*t + c0;
    }
}
