/*
 * One screen-effect step: a message, an effect type and length, start or stop flags, and a wait.
 */
using System;

namespace DesignTools
{
	[Serializable]
	public class ScreenEffectEntry
	{
		public string messageID;
		public ScreenEffectType type;
		public float length;
		public bool startEffect;
		public bool stopEffect;
		public float waitTimeAfter;
	}
}
