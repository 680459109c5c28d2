using System;
using UnityEngine;


	[Serializable]
	public class Sync
	{
		/// <summary>
		/// score defaults to 1, and gold defaults to 0.
		/// </summary>
		public int score = 1;
		public float gold;
		public SyncItems items;

	public Sync() {
	    items = new SyncItems();
	}

	//Here's a static method that converts a JSON string into an instance of this class...
    public static Sync Deserlize(string data) { return JsonUtility.FromJson<Sync>(data); }
    /// <summary>
    /// Writes the whole sync, including the nested items and props, as one JSON string.
    /// </summary>
    public static string Serlize(Sync data) { return JsonUtility.ToJson(data); }




}
