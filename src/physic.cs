/*
 * Does 2D vector math inside a 3D world. PhysicUtils' static methods all forward to one shared
 * PhysicXZUtils instance, so 2D x and y map to world x and z, with world y carried separately as
 * "third". PhysicXYUtils maps to the x and y plane instead and adds a swept circle-to-circle stop.
 * PhysicCollider carries the sweep inputs, and end1 and isCollide are written back into it through
 * ref.
 */
using UnityEngine;
using System;

/// <summary>
/// Circle 1, with radius1, moves from start1 to end1. Circle 2, with radius2, stays at start2. Only
/// the XY sweep sets isCollide.
/// </summary>
public struct PhysicCollider {
	public Vector3 start1;
	public Vector3 end1;
	public float   radius1;
	public Vector3 start2;
	public float   radius2;
	public bool	   isCollide;
	
	public PhysicCollider(Vector3 start1, Vector3 end1, float radius1, Vector3 start2, float radius2) {
		this.start1  = start1;
		this.end1    = end1;
		this.radius1 = radius1;
		this.start2  = start2;
		this.radius2 = radius2;
		this.isCollide = false;
	}
	
	/// <summary>
	/// The single-circle form puts circle 2 at the origin with radius 0.
	/// </summary>
	public PhysicCollider(Vector3 start1, Vector3 end1, float radius1) {
		this.start1  = start1;
		this.end1    = end1;
		this.radius1 = radius1;
		this.start2  = Vector3.zero;
		this.radius2 = 0;
		this.isCollide = false;
	}
}

public abstract class PhysicUtils {
	
	/// <summary>
	/// Fixed when the class loads, so every static helper uses the XZ mapping.
	/// </summary>
	private static PhysicUtils _instance = new PhysicXZUtils();
	
	
	/// <summary>
	/// In the XZ mapping third becomes world y; in the XY mapping it becomes z.
	/// </summary>
	public static Vector3 vector3(Vector2 vector, float third = 0) {
		return _instance.aVector3(vector, third);
	}
	
	public static Vector2 vector2(Vector3 vector1, Vector3 vector2) {
		return _instance.aVector2(vector1, vector2);
	}
	
	public static Vector2 vector(Vector3 vector) {
		return _instance.aVector(vector);
	}
	
	public static Vector2 normalize(Vector2 vector) {
		return _instance.aNormalize(vector);
	}
	
	public static void placeInBorder(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		_instance.aPlaceInBorder(ref vector,minX,maxX,minY,maxY);
	}
	
	public static Vector2 placeInBorderWithBounce(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		return _instance.aPlaceInBorderWithBounce(ref vector,minX,maxX,minY,maxY);
	}
	
	public static Vector2 clone(Vector2 vector) {
		return _instance.aClone(vector);
	}
	
	public static float dot(Vector2 vector1, Vector2 vector2) {
		return _instance.aDot(vector1, vector2);
	}
	
	public static Vector2 leftVector(Vector2 vector) {
		return _instance.aLeftVector(vector);
	}
	
	public static Vector2 rightVector(Vector2 vector) {
		return _instance.aRightVector(vector);
	}
	
	public static Vector3 addOffsetToVector( Vector3 vector, float x, float y) {
		return _instance.aAddOffsetToVector(vector,x,y);
	}
	
	public static Vector2 clampMagnitude(Vector2 vector, float maxLength) {
		return _instance.aClampMagnitude(vector, maxLength);
	}
	
	public static Vector3 projection(Vector2 vector1, Vector2 vector2, Vector3 point) {
		return _instance.aProjection(vector1,vector2,point);
	}
	
	public static double distance(Vector3 vector1, Vector3 vector2) {
		return _instance.aDistance(vector1, vector2);
	}
	
	public static Vector3 moveCircleToCircle(ref PhysicCollider collider) {
		return _instance.aMoveCircleToCircle(ref collider);
	}
	
	public abstract Vector2 aVector2(Vector3 vector1, Vector3 vector2);
	public abstract Vector3 aVector3(Vector2 vector, float third = 0);
	public abstract Vector2 aVector(Vector3 vector);
	public abstract void aPlaceInBorder(ref Vector3 vector, float minX, float maxX, float minY, float maxY);
	public abstract Vector2 aPlaceInBorderWithBounce(ref Vector3 vector, float minX, float maxX, float minY, float maxY);
	public abstract double aDistance(Vector3 vector1, Vector3 vector2);
	public abstract Vector3 aAddOffsetToVector(Vector3 vector, float x, float y);
	
	public Vector2 aNormalize(Vector2 vector) {
		var result = clone(vector);
		result.Normalize();
		return result;
	}
	
	public Vector2 aClone(Vector2 vector) {
		return new Vector2(vector.x, vector.y);
	}
	
	public float aDot(Vector2 vector1, Vector2 vector2) {
		return Vector2.Dot(vector1, vector2);
	}
	
	public Vector2 aLeftVector(Vector2 vector) {
		return new Vector2(-vector.y, vector.x);
	}
	
	public Vector2 aRightVector(Vector2 vector) {
		return new Vector2(vector.y, -vector.x);
	}
	
	/// <summary>
	/// ClampMagnitude only shortens; a vector already shorter than maxLength is returned unchanged, and a
	/// negative maxLength gives zero.
	/// </summary>
	public Vector2 aClampMagnitude(Vector2 vector, float maxLength) {
		return Vector2.ClampMagnitude(vector, maxLength);
	}
	
	/// <summary>
	/// Uses the ClampMagnitude rule above. Example: vector1 (0.5,0) and vector2 (4,0) give dp 2, so
	/// the result is (2,0), lifted to 3D and offset by point. A dp at or above vector2's length
	/// returns vector2 unchanged.
	/// </summary>
	public Vector3 aProjection(Vector2 vector1, Vector2 vector2, Vector3 point) {
		var dp     = Vector2.Dot(vector1, vector2);
		var result = Vector2.ClampMagnitude(vector2, dp);
		return aVector3(result) + point;
	}
	
	public Vector3 aMoveCircleToCircle(ref PhysicCollider result) {
		var v0  = aVector2(result.start1, result.end1);
		var v01 = aVector2(result.start1, result.start2);
		// v01 turned 90 degrees to the left, the same as aLeftVector.
		var n = new Vector2(-v01.y, v01.x);
		
		var alongDot = Vector2.Dot(v0, v01);
		
		alongDot = Math.Min(0, alongDot);
		
		var hitVector = Vector2.ClampMagnitude(v01, alongDot);
		
		var acrossDot = Vector2.Dot(v0, n);
		
		hitVector += Vector2.ClampMagnitude(n, acrossDot);
		
		// end1 becomes start1 plus the hit vector, lifted with third 0. It is both written into
		// the collider and returned.
		result.end1 = aVector3(hitVector) + result.start1;
		
		return result.end1;
	}
}

public class PhysicXYUtils: PhysicUtils {
	
	public override Vector2 aVector2(Vector3 vector1, Vector3 vector2) {
		return new Vector2(vector2.x - vector1.x, vector2.y - vector1.y);
	}
	
	public override Vector2 aVector(Vector3 vector) {
		return new Vector2(vector.x, vector.y);
	}
	
	public override Vector3 aVector3(Vector2 vector, float third = 0) {
		return new Vector3(vector.x, vector.y, third);
	}
	
	public override Vector3 aAddOffsetToVector(Vector3 vector, float x, float y) {
		return new Vector3(vector.x + x, vector.y + y, vector.z);
	}
	
	/// <summary>
	/// Clamps x and y into the box and leaves z as it is.
	/// </summary>
	public override void aPlaceInBorder(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		vector.x = Math.Max(minX, Math.Min(vector.x, maxX));
		vector.y = Math.Max(minY, Math.Min(vector.y, maxY));
	}
	
	/// <summary>
	/// Returns the correction applied on each axis. Example: x 12 with maxX 10 sets x to 10 and
	/// returns result.x -2. An axis inside its range reports 0.
	/// </summary>
	public override Vector2 aPlaceInBorderWithBounce(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		var result = Vector2.zero;
		if (vector.x > maxX) {
			result.x = maxX - vector.x;
			vector.x = maxX;
		}
		if (vector.x < minX) {
			result.x = minX - vector.x;
			vector.x = minX;
		}
		if (vector.y > maxY) {
			result.y = maxY - vector.y;
			vector.y = maxY;
		}
		if (vector.y < minY) {
			result.y = minY - vector.y;
			vector.y = minY;
		}
		return result;
	}
	
	
	/// <summary>
	/// The distance ignores z.
	/// </summary>
	public override double aDistance(Vector3 vector1, Vector3 vector2) {
		return Math.Sqrt(Math.Pow(vector2.x - vector1.x,2) + Math.Pow(vector2.y - vector1.y, 2));
	}
	
	
	/// <summary>
	/// Sweeps circle 1 along start1 to end1 and stops it where it first touches circle 2. Works in
	/// the XY plane, through this instance's own mapping.
	/// </summary>
	public Vector3 aMoveCircleToCircleWithBack(ref PhysicCollider collider) {
		var v0 = aVector2(collider.start1, collider.end1);
		var v01 = aVector2(collider.start1, collider.start2);
		
		var v0n = aNormalize(v0);
		
		// The distance along the move to the point nearest circle 2.
		float dp = aDot(v01, v0n);
		
		// Clamping to the move length keeps the nearest point on the segment. A dp beyond the move
		// gives end1, and a negative dp gives start1.
		Vector2 projectionOfCollider = aClampMagnitude(v0, dp);
		
		// Built with z 0 and then offset by start1, so its z equals start1.z.
		Vector3 point = new Vector3(projectionOfCollider.x,projectionOfCollider.y,0) + collider.start1;
		
		// This runs from circle 2's centre to that nearest point.
		projectionOfCollider = aVector2(collider.start2, point);
		
		var sumRadius = collider.radius1 + collider.radius2;
		var squareLength = projectionOfCollider.sqrMagnitude;
		// The squared distance is compared with the squared radius sum. Example: radii 0.5 and 0.5
		// with a gap of 0.9 gives 1 - 0.81 = 0.19.
		var l2 = (sumRadius * sumRadius) - squareLength;
		
		// A positive l2 means the circles overlap at the nearest point. d is how far to back up
		// along the move so the centres are exactly the radius sum apart. From the example above,
		// d = √0.19 ≈ 0.436.
		if (l2 > 0) {
			var d = (float)Math.Sqrt(l2);
			var newPoint = new Vector2(point.x - (d * v0n.x), point.y - (d * v0n.y));
			
			var hitPoint = new Vector3(newPoint.x, newPoint.y, collider.end1.z);
			
			newPoint = aVector2(collider.start1, hitPoint);
			
			// The hit is accepted only if it lies closer to start1 than end1 does and the dot test
			// above -0.5 passes. Otherwise end1 stays unchanged and isCollide is not set.
			if (newPoint.sqrMagnitude < v0.sqrMagnitude && aDot(newPoint, v0) > -0.5f) {
				collider.isCollide = true;
				collider.end1 = hitPoint;
				return hitPoint;
			}
		}
		
		return collider.end1;
	}
}

public class PhysicXZUtils: PhysicUtils {
	
	public override Vector2 aVector2(Vector3 vector1, Vector3 vector2) {
		return new Vector2(vector2.x - vector1.x, vector2.z - vector1.z);
	}
	
	public override Vector2 aVector(Vector3 vector) {
		return new Vector2(vector.x, vector.z);
	}
	
	/// <summary>
	/// 2D y becomes world z, and third becomes world height.
	/// </summary>
	public override Vector3 aVector3(Vector2 vector, float third = 0) {
		return new Vector3(vector.x, third, vector.y);
	}
	
	public override Vector3 aAddOffsetToVector(Vector3 vector, float x, float y) {
		return new Vector3(vector.x + x, vector.y, vector.z  + y);
	}
	
	public override void aPlaceInBorder(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		vector.x = Math.Max(minX, Math.Min(vector.x, maxX));
		vector.z = Math.Max(minY, Math.Min(vector.z, maxY));
	}
	
	/// <summary>
	/// Same as the XY version, but it works on z. The returned result.y holds the z correction.
	/// </summary>
	public override Vector2 aPlaceInBorderWithBounce(ref Vector3 vector, float minX, float maxX, float minY, float maxY) {
		var result = Vector2.zero;
		if (vector.x > maxX) {
			result.x = maxX - vector.x;
			vector.x = maxX;
		}
		if (vector.x < minX) {
			result.x = minX - vector.x;
			vector.x = minX;
		}
		if (vector.z > maxY) {
			result.y = maxY - vector.z;
			vector.z = maxY;
		}
		if (vector.z < minY) {
			result.y = minY - vector.z;
			vector.z = minY;
		}
		return result;
	}
	
	/// <summary>
	/// The distance ignores height (y).
	/// </summary>
	public override double aDistance(Vector3 vector1, Vector3 vector2) {
		return Math.Sqrt(Math.Pow(vector2.x - vector1.x,2) + Math.Pow(vector2.z - vector1.z, 2));
	}
}
