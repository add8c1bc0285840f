/*
 * Holds tag name strings in static fields; they are not readonly, so any code can reassign them.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
	public static class Tag
	{
		public static string Default = "Tag0";
		public static string Player = "Tag1";
		public static string Ball = "Tag2";
		public static string Basket = "Tag3";
		public static string Ground = "Tag4";
		public static string Environment = "Tag5";
	}
}
