/*
 * A named list of dialogue entries, with the object that receives each entry's message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DesignTools
{
	[Serializable]
	public class DialogueSequence
	{
		public string sequenceID;
		public GameObject messageReceiver;
		public List<DialogueEntry> sequence = new List<DialogueEntry>();
	}
}
