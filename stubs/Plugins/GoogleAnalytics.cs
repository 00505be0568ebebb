// Stand-in for the Google Analytics plugin: each session, screen, event and transaction is
// printed on one line and kept in Logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	[NonSerialized] public List<string> Logged = new List<string>();

	public void StartSession() { Log("session start"); }
	public void LogScreen(string title) { Log("screen " + title); }
	public void LogEvent(EventHitBuilder builder) { Log("event " + builder.category + " / " + builder.action); }
	/// <summary>
	/// Affiliation, tax and shipping are set on the builder but left out of the logged line, while
	/// the real plugin sends them with the transaction hit.
	/// </summary>
	public void LogTransaction(TransactionHitBuilder builder) { Log("transaction " + builder.transactionId + " " + builder.revenue + " " + builder.currencyCode); }

	private void Log(string line)
	{
		Logged.Add(line);
		Engine.Print("Analytics: " + line);
	}
}

public class EventHitBuilder
{
	internal string category, action;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class TransactionHitBuilder
{
	internal string transactionId, affiliation, currencyCode;
	internal double revenue, tax, shipping;

	public TransactionHitBuilder SetTransactionID(string id) { transactionId = id; return this; }
	public TransactionHitBuilder SetAffiliation(string value) { affiliation = value; return this; }
	public TransactionHitBuilder SetRevenue(double value) { revenue = value; return this; }
	public TransactionHitBuilder SetTax(double value) { tax = value; return this; }
	public TransactionHitBuilder SetShipping(double value) { shipping = value; return this; }
	public TransactionHitBuilder SetCurrencyCode(string value) { currencyCode = value; return this; }
}
