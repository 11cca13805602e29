/*
 * Static helpers for scaling and shifting vectors, getting a 2D angle, and parsing vectors from
 * text such as "{1.5, 2, 3}". Parsing strips braces and spaces, splits on commas and reads each
 * part with the invariant culture. Too few parts yields a zero vector, extra parts are ignored,
 * and a non-numeric part makes float.Parse throw.
 */
using System.Globalization;
using UnityEngine;

public class VectorUtils {
	
	public static Vector3 scaleVector( Vector3 vector, float scaleFactor ){
		return new Vector3(vector.x * scaleFactor, vector.y * scaleFactor, vector.z * scaleFactor);
	}
	
	/// <summary>
	/// Returns the angle in degrees, between -180 and 180, of the direction from vector1 to vector2
	/// in the XY plane. Example: (0,0) to (0,1) gives 90. Normalizing does not change the Atan2
	/// result.
	/// </summary>
	public static float angle( Vector3 vector1, Vector3 vector2 ) {
		vector1 = vector2 - vector1;
		vector1.Normalize();
		
		return Mathf.Atan2(vector1.y, vector1.x) * Mathf.Rad2Deg;
	}
	
	/// <summary>
	/// Removes every brace and space anywhere in the string, not only at the ends. Example: "{ 1, 2
	/// }" becomes "1,2". Other whitespace is left in place.
	/// </summary>
	private static string prepareStringForVector(string strVector) {
		strVector = string.Join(string.Empty, strVector.Split(new char[1] {
				'}'
			}));
		strVector = string.Join(string.Empty, strVector.Split(new char[1] {
				'{'
			}));
		strVector = string.Join(string.Empty, strVector.Split(new char[1] {
				' '
			}));
		return strVector;
	}

	public static Vector3 moveByX(Vector3 position, float x) {
		position.x += x;
		return position;
	}
	
	public static Vector3 moveToX(Vector3 position, float x) {
		position.x = x;
	 	return position;
	}
	
	public static Vector2 parseVector2( string strVector ) {
		strVector = prepareStringForVector ( strVector );
		string[] parts = strVector.Split(new char[1] {
			','
		});
		// Input such as "1" or "" returns (0, 0).
		if (parts.Length < 2) {
			return new Vector2();
		}
		// Read with the invariant culture, so a comma-decimal locale reads "1.5" the same way.
		return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
		
	}
	
	public static Vector3 parseVector3( string strVector ) {
		strVector = prepareStringForVector ( strVector );
		string[] parts = strVector.Split(new char[1] {
			','
		});
		if (parts.Length < 3) {
			return new Vector3();
		}
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
		
	}
	
	
	
	/// <summary>
	/// Accepts two or three parts. Example: "{1,2}" gives (1, 2, 0), and fewer than two parts gives
	/// a zero vector.
	/// </summary>
	public static Vector3 tryToParseVector3(string strVector) {
		strVector = prepareStringForVector ( strVector );
		string[] parts = strVector.Split(new char[1] {
			','
		});
		if (parts.Length < 2) {
			return (new Vector3());
		}
		if (parts.Length < 3) {
			return (new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), 0f));
		}
		return (new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
	}
}
