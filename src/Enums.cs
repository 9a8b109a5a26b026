/*
 * Parses a name into any enum type, ignoring letter case.
 */
using System;
using UnityEngine;

public class Enums {
	public static T ParseEnum<T>(string value) {
		return (T) Enum.Parse(typeof(T), value, true);
	}
}
