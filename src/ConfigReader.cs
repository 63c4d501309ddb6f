/*
 * Reads values out of a text blob by tag name. ReadRaw returns the text between an opening and a
 * closing tag, and each typed reader parses that slice. Numbers use the invariant culture, so
 * decimals must use a dot. Multi-part values are split on one delimiter character, a comma by
 * default, and parts are read by position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class ConfigReader {
	
	/// <summary>
	/// Off by default; LogDebug only prints when this is true.
	/// </summary>
	private bool debugging = false;
	
	public virtual string readString(string traziSta, string iz) {
		// don't need to strip this string, but I've kept it here anyway,
		// just in case.
		return ReadRaw(traziSta, iz);
	}
	public virtual int readInt(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		// The invariant culture keeps parsing independent of the machine's locale; surrounding
		// white space is allowed, and any other text throws FormatException.
		return Int32.Parse(instr, CultureInfo.InvariantCulture);
	}
	
	public virtual float readFLoat(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		return float.Parse(instr, CultureInfo.InvariantCulture);
	}
	
	public virtual bool readBoolean(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		// Accepts true or false in any letter case; anything else throws.
		return Boolean.Parse(instr);
	}
		 
	public virtual Vector2 readVector2(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		// Only the first character of delim is used; parts after the second are ignored, and fewer
		// than two throws IndexOutOfRangeException.
		tempstr = instr.Split(delim[0]);
		return new Vector2(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture));
		}
	public virtual Vector2 readVector2(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(","[0]);
		return new Vector2(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture));
		}
	
	public virtual Vector3 readVector3(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(delim[0]);
		return new Vector3(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture));
		}
		public virtual Vector3 readVector3(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(","[0]);
		return new Vector3(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture));
		}
	
	public virtual Quaternion readQuaternion(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(delim[0]);
		// Parts map in order to x, y, z, w and are used as given, not normalised.
		return new Quaternion(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture), float.Parse(tempstr[3], CultureInfo.InvariantCulture));
		}
	public virtual Quaternion readQuaternion(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(","[0]);
		return new Quaternion(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture), float.Parse(tempstr[3], CultureInfo.InvariantCulture));
		}
	public virtual Rect readRect(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(delim[0]);
		// Parts are x, y, width, height in that order.
		return new Rect(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture), float.Parse(tempstr[3], CultureInfo.InvariantCulture));
	    }
	  public virtual Rect readRect(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		string[] tempstr;
		tempstr = instr.Split(","[0]);
		return new Rect(float.Parse(tempstr[0], CultureInfo.InvariantCulture), float.Parse(tempstr[1], CultureInfo.InvariantCulture), float.Parse(tempstr[2], CultureInfo.InvariantCulture), float.Parse(tempstr[3], CultureInfo.InvariantCulture));
		}
		
 	public virtual string[] readArray(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		return instr.Split(delim[0]);
 		}
	public virtual string[] readArray(string traziSta, string iz) {
		string instr = ReadRaw(traziSta, iz);
		return instr.Split(","[0]);
 		}
	 
	public virtual List<int>  readList(string traziSta, string iz, string delim) {
		string instr = ReadRaw(traziSta, iz);
		List<int> intList = new List<int>();
		string[] tempstr;
		tempstr = instr.Split(delim[0]);
		// The single value x stands for an empty list. The loop stops one short of the last part,
		// so the text must end with the delimiter: 3,5,8, splits into 3, 5, 8 and an empty part,
		// giving [3, 5, 8].
		if (instr != "x") {
		for (var i = 0; i < tempstr.Length-1;i++){
			intList.Add(int.Parse((tempstr[i]+string.Empty), CultureInfo.InvariantCulture));
		}
		}
		return intList;
		}		
	
	public virtual void readDateTime(string traziSta, string iz) {
		
	}
	
	/// <summary>
	/// Returns the untrimmed text between the last &lt;tag&gt; and the last &lt;/tag&gt; in iz;
	/// each loop restarts IndexOf just past its previous match. Example with tag speed in
	/// &lt;a&gt;&lt;speed&gt;4&lt;/speed&gt;&lt;/a&gt;: the open tag is at 3, startTag is 7 and the
	/// close tag is at 11, so Substring(10, 1) gives 4. When neither tag is found, both indices
	/// stay 0 and the negative length makes Substring throw.
	/// </summary>
	public virtual string ReadRaw(string traziSta, string iz) {
		int startTag = traziSta.Length+2;
		int startTagIndex = 0;
		int endTagIndex = 0;
		int cursor = 0;
		int i1 = 0;
		int i2 = 0;
		for (cursor = 0; cursor < iz.Length; cursor++) {
			i1 = iz.IndexOf("<"+traziSta+">", cursor);
			if (i1 > 0) {
				i2++; 
				cursor = i1;
				startTagIndex = cursor;
			}
		}
		for (cursor = 0; cursor < iz.Length; cursor++) {
			i1 = iz.IndexOf("</"+traziSta+">", cursor);
			if (i1 > 0) {
				i2++;
				cursor = i1;
				endTagIndex = cursor;
			}
		}
		return iz.Substring(startTagIndex+startTag, endTagIndex-startTagIndex-startTag);
	}
	
	public virtual void LogDebug(string msg) {
		if (debugging) Debug.Log("gett says: "+msg);
	}
}
