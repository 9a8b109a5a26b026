/*
 * One dialogue step: a line typed by a speaker, a message, then a pause.
 */
using System;

namespace DesignTools
{
	[Serializable]
	public class DialogueEntry
	{
		public TypedText speaker;
		public string line;
		public string sfxName;
		public string messageID;
		public float waitTimeAfter;
	}
}
