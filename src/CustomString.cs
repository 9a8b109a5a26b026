/*
 * Static helpers for adding one line break to text and for cutting off a known prefix.
 */
using UnityEngine;

public class CustomString : MonoBehaviour{

	/// <summary>
	/// Adds one newline after the space that comes before the first space at or past lineLength:
	/// "aaa bbb ccc" with 6 gives "aaa \nbbb ccc"; with no spaces, the newline goes first.
	/// </summary>
	public static string AddCarriageReturns (string original, int lineLength){
		string temp = original;
		if(temp.Length > lineLength){
			int count = 0;
			int index = 0;
			bool done = false;

			while(!done){
				index++;
				index = temp.IndexOf(" ", index);
				int nextSpace = temp.IndexOf (" ", index + 1);
				done = nextSpace < 0 || nextSpace > lineLength - 1; //Is the next space beyond the limit, or is there none?
				count ++;
				if(count > 50){
					Debug.Log("loop broken: achievement text");
					break;
				}
			}

			temp = temp.Insert(index + 1, "\n");
		}
		return temp;
	}

	public static string TrimStart(string original, string toTrim){
		// Drops as many leading characters as toTrim has, without checking that they match.
		return original.Remove(0, toTrim.Length);
	}

}
