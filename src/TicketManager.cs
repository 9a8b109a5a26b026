/*
 * Loads the found ticket IDs from PlayerPrefs into a static list that SaveManager also clears.
 * CheckFindTicket adds each new ID once and rewrites the whole comma-joined list, and
 * AllTicketsFound compares the count with NUM_TICKETS.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tracks the hidden tickets, saved in PlayerPrefs as a comma separated list of IDs.
/// </summary>
public class TicketManager : MonoBehaviour
{
	private const int NUM_TICKETS = 24;

	public static TicketManager instance;
	public static List<int> foundTickets = new List<int>();

	void Awake()
	{
		instance = this;
		// An empty or missing saved string splits into no entries, giving an empty list instead of
		// a parse error.
		foundTickets = new List<int>(Array.ConvertAll(PlayerPrefs.GetString(SaveManager.TICKETS_KEY).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse));
	}

	public void CheckFindTicket(int id)
	{
		if (IsTicketFound(id)) return;
		foundTickets.Add(id);
		PlayerPrefs.SetString(SaveManager.TICKETS_KEY, string.Join(",", foundTickets));
	}

	public bool IsTicketFound(int id)
	{
		return foundTickets.Contains(id);
	}

	public bool AllTicketsFound()
	{
		return foundTickets.Count >= NUM_TICKETS;
	}
}
