/*
 * Uses the current user's profile (home) folder as the storage path.
 */
using System;
using UnityEngine;
public class Utilities {
	public static string GetStoragePath() {
		return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
	}
}
