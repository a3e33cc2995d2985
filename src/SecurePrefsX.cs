/*
 * Stores arrays and Vector3 values in SecurePrefs as one string per key. Numbers and bools are
 * joined with '|', and strings with a chosen separator (newline by default). Setters return false
 * for an empty array or when SecurePrefs.SetString throws. Getters split the stored string and
 * return an empty array for a missing key, while the default overloads instead return defaultSize
 * copies of defaultValue.
 */
using System;
using System.Text;
using UnityEngine;

public class SecurePrefsX
{
	public static bool SetVector3( string key, Vector3 vector ){
		// A Vector3 is stored as a three-float array, e.g. (1,2,3) becomes "1|2|3".
		return SetFloatArray(key, new float[]{vector.x, vector.y, vector.z});
	}
	
	public static Vector3 GetVector3(string key){
		float[] floats = GetFloatArray(key);
		// Missing keys or arrays shorter than three read as Vector3.zero.
		if( floats.Length < 3 ) return Vector3.zero;
		
		return new Vector3 (floats [0], floats [1], floats [2]);
	}
	
	public static bool SetBoolArray(string key, params bool[] boolArray) {
		if(boolArray.Length == 0) return false;
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < boolArray.Length - 1; i++) {
			// Append(bool) writes "True" or "False", which Convert.ToBoolean reads back; the last
			// item gets no trailing separator.
			builder.Append(boolArray[i]).Append("|");
		}
		builder.Append(boolArray[boolArray.Length - 1]);
		try { SecurePrefs.SetString(key, builder.ToString()); }
		catch (Exception ex) { return false; }
		return true;
	}

	public static bool[] GetBoolArray(string key) {
		if(SecurePrefs.HasKey(key)) {
			string[] splitString = SecurePrefs.GetString(key).Split('|');
			bool[] boolArray = new bool[splitString.Length];
			for(int i = 0; i < splitString.Length; i++) {
				boolArray[i] = Convert.ToBoolean(splitString[i]);
			}
			return boolArray;
		}
		else return new bool[0];
	}
	
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
		// Defaults are used only when the key is absent; an existing key is parsed and returned
		// whatever its length.
		if(SecurePrefs.HasKey(key)) return GetBoolArray(key);
		bool[] boolArray = new bool[defaultSize];
		for(int i = 0; i < defaultSize; i++) {
			boolArray[i] = defaultValue;
		}
		return boolArray;
	}
	
	public static bool SetIntArray(string key, params int[] intArray) {
		if(intArray.Length == 0) return false;
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < intArray.Length - 1; i++) {
			builder.Append(intArray[i]).Append("|");
		}
		builder.Append(intArray[intArray.Length - 1]);
		try { SecurePrefs.SetString(key, builder.ToString()); }
		catch (Exception ex) { return false; }
		return true;
	}

	public static int[] GetIntArray(string key) {
		if(SecurePrefs.HasKey(key)) {
			string[] splitString = SecurePrefs.GetString(key).Split('|');
			int[] intArray = new int[splitString.Length];
			for(int i = 0; i < splitString.Length; i++) {
				// A non-numeric item makes Convert.ToInt32 throw, and nothing here catches it.
				intArray[i] = Convert.ToInt32(splitString[i]);
			}
			return intArray;
		}
		else return new int[0];
	}
	
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		if(SecurePrefs.HasKey(key)) return GetIntArray(key);
		int[] intArray = new int[defaultSize];
		for(int i = 0; i < defaultSize; i++) {
			intArray[i] = defaultValue;
		}
		return intArray;
	}
	
	public static bool SetFloatArray(string key, params float[] floatArray) {
		if(floatArray.Length == 0) return false;
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < floatArray.Length - 1; i++) {
			builder.Append(floatArray[i]).Append("|");
		}
		builder.Append(floatArray[floatArray.Length - 1]);
		try { SecurePrefs.SetString(key, builder.ToString()); }
		catch (Exception ex) { return false; }
		return true;
	}

	public static float[] GetFloatArray(string key) {
		if(SecurePrefs.HasKey(key)) {
			string[] splitString = SecurePrefs.GetString(key).Split('|');
			float[] floatArray = new float[splitString.Length];
			for(int i = 0; i < splitString.Length; i++) {
				// Float text goes through Append and Convert.ToSingle, which both use the current
				// culture's number format.
				floatArray[i] = Convert.ToSingle(splitString[i]);
			}
			return floatArray;
		}
		else return new float[0];
	}
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) {
		if(SecurePrefs.HasKey(key)) return GetFloatArray(key);
		float[] floatArray = new float[defaultSize];
		for(int i = 0; i < defaultSize; i++) {
			floatArray[i] = defaultValue;
		}
		return floatArray;
	}
	
	public static bool SetStringArray(string key, char separator, params string[] stringArray) {
		if(stringArray.Length == 0) {
			return false;
		}
		// Items containing the separator read back as more items, e.g. "a|b" and "c" joined with
		// '|' return three.
		try { SecurePrefs.SetString(key, string.Join(separator.ToString(), stringArray)); }
		catch (Exception ex) { return false; }
		return true;
	}
	
	public static bool SetStringArray(string key, params string[] stringArray) {
		// The overloads without a separator use newline, matching the GetStringArray overloads
		// that take no separator.
		if(!SetStringArray(key, '\n', stringArray)) {
			return false;
		}
		return true;
	}

	public static string[] GetStringArray(string key, char separator) {
		if(SecurePrefs.HasKey(key)) {
			return SecurePrefs.GetString(key).Split(separator);
		}
		else return new string[0];
	}
	
	public static string[] GetStringArray(string key) {
		if(SecurePrefs.HasKey(key)) {
			return SecurePrefs.GetString(key).Split('\n');
		}
		else return new string[0];
	}
	
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize) {
		if(SecurePrefs.HasKey(key)) return SecurePrefs.GetString(key).Split(separator);
		string[] stringArray = new string[defaultSize];
		for(int i = 0; i < defaultSize; i++) {
			stringArray[i] = defaultValue;
		}
		return stringArray;
	}
	
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize) {
		return GetStringArray(key, '\n', defaultValue, defaultSize);
	}
}
