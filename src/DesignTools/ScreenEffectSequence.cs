/*
 * A named list of screen-effect entries, with the object that receives their messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DesignTools
{
	[Serializable]
	public class ScreenEffectSequence
	{
		public string sequenceID;
		public GameObject messageReceiver;
		public List<ScreenEffectEntry> sequence = new List<ScreenEffectEntry>();
	}
}
